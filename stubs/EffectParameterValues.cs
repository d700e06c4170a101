// Stand-in for members of the XNA API that MonoGame lacks: XNA's EffectParameter read arrays of
// a given length and Boolean arrays, wrote scalar arrays into the columns of a scalar or vector
// parameter, and wrote strings. MonoGame keeps Boolean values as Int32, writes a scalar array only
// into an array parameter's elements and has no string parameters, so these readers and writers
// hand on to the members it has.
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

        public static void SetColumns(this EffectParameter parameter, bool[] values)
        {
            if (parameter.Elements.Count == 0 && values.Length == 1)
                parameter.SetValue(values[0]);
            else
                parameter.SetColumns(values.Select(b => b ? 1 : 0).ToArray());
        }

        public static void SetColumns(this EffectParameter parameter, int[] values)
        {
            if (parameter.Elements.Count > 0)
                parameter.SetValue(values);
            else if (values.Length == 1)
                parameter.SetValue(values[0]);
            else
                parameter.SetColumns(values.Select(i => (float)i).ToArray());
        }

        public static void SetColumns(this EffectParameter parameter, float[] values)
        {
            if (parameter.Elements.Count > 0)
                parameter.SetValue(values);
            else if (values.Length == 1)
                parameter.SetValue(values[0]);
            else if (values.Length == 2)
                parameter.SetValue(new Vector2(values[0], values[1]));
            else if (values.Length == 3)
                parameter.SetValue(new Vector3(values[0], values[1], values[2]));
            else if (values.Length == 4)
                parameter.SetValue(new Vector4(values[0], values[1], values[2], values[3]));
            else
                throw new InvalidCastException();
        }

        // Every parameter is one that is not a string, so a string is the wrong type for it.
        public static void SetValue(this EffectParameter parameter, string value)
        {
            throw new InvalidCastException("MonoGame has no string effect parameters: " + parameter.Name);
        }
    }
}
