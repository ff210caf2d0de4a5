/*
 * An int setting kept as an asset; Scenes sets levelWidth to 20.
 */
using UnityEngine;

namespace TALVADOR {
    [CreateAssetMenu(menuName = "Variable/IntVariable")]
    public class IntVariable : ScriptableObject
    {
        public int Value;
    }
}
