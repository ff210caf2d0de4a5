/*
 * Serializable float that is either a constant or read from a FloatVariable asset, chosen by
 * UseConstant, and converts implicitly to float. With UseConstant false, Value reads Variable on
 * every access.
 */
using System;

namespace TALVADOR {
    [Serializable]
    public class FloatReference
    {
        public bool UseConstant = true;
        public float ConstantValue;
        public FloatVariable Variable;

        public FloatReference() { }

        public FloatReference(float value)
        {
            UseConstant = true;
            ConstantValue = value;
        }

        public float Value
        {
            get { return UseConstant ? ConstantValue : Variable.Value; }
        }

        public static implicit operator float(FloatReference reference)
        {
            return reference.Value;
        }
    }
}
