/*
 * ScriptableObject asset holding a shared bool. When resetOnStart is set, OnEnable restores
 * ResetValue and sets DontUnloadUnusedAsset, so unloading unused assets does not drop it.
 */
using NaughtyAttributes;
using UnityEngine;

namespace TALVADOR {
    [CreateAssetMenu(menuName = "Variable/BooleanVariable")]
    public class BooleanVariable : ScriptableObject
    {
        public bool resetOnStart;
        [ShowIf("resetOnStart")]
        public bool ResetValue;

        public bool Value;

        public void SetValue(bool value) { Value = value; }

        public void SetValue(BooleanVariable value) { Value = value.Value; }

        public void Toggle() { Value = !Value; }

        private void OnEnable()
        {
            if (resetOnStart)
            {
                hideFlags = HideFlags.DontUnloadUnusedAsset;
                Value = ResetValue;
            }
        }
    }
}
