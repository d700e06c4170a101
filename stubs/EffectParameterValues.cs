// Stand-in for members of the XNA API that MonoGame lacks: XNA's EffectParameter read and wrote
// arrays of a given length, Boolean arrays and strings. MonoGame keeps Boolean values as Int32
// and has no string parameters, so these readers and writers hand on to the members it has.
using System;
using System.Linq;

namespace Microsoft.Xna.Framework.Graphics
{
    public static class EffectParameterValues
    {
        public static bool[] GetValueBooleanArray(this EffectParameter parameter, int count)
        {
            return parameter.GetValueInt32Array(count).Select(i => i != 0).ToArray();
        }

        public static int[] GetValueInt32Array(this EffectParameter parameter, int count)
        {
            int[] values = parameter.GetValueInt32Array();
            Array.Resize(ref values, count);
            return values;
        }

        public static float[] GetValueSingleArray(this EffectParameter parameter, int count)
        {
            float[] values = parameter.GetValueSingleArray();
            Array.Resize(ref values, count);
            return values;
        }

        public static void SetValue(this EffectParameter parameter, bool[] values)
        {
            parameter.SetValue(values.Select(b => b ? 1 : 0).ToArray());
        }

        public static void SetValue(this EffectParameter parameter, string value)
        {
            throw new NotSupportedException("MonoGame has no string effect parameters: " + parameter.Name);
        }
    }
}
