/*
 * A float setting kept as an asset, read and written through Value.
 */
using UnityEngine;

namespace TALVADOR {
    [CreateAssetMenu(menuName = "Variable/FloatVariable")]
    public class FloatVariable : ScriptableObject
    {
        public float Value;
    }
}
