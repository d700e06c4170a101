/*
 * Converts single values, primitive arrays and the Microsoft.Xna.Framework math types
 * (Vector2/3/4, Quaternion, Rectangle, Matrix, Color) to and from text for XML, building on the
 * conversions inherited from XmlConvert. Each array writer turns every element into text with the
 * inherited XmlConvert.ToString overload and appends the separator, and each reader splits the
 * text and parses every piece with the matching XmlConvert parser. The math types reuse these
 * arrays: they are flattened into float or int components and written as an array, and on reading
 * the array is parsed back, its length checked, and the struct rebuilt. ToObject and
 * ObjectToString pick one of these pairs by an exact match on a Type, so each value type they both
 * list can be written and read back. All members are static and share no state beyond the
 * separator constant.
 */
using System;
using System.Text;
using System.Xml;
using Microsoft.Xna.Framework;

namespace RensaRio.Text
{
    /// <summary>
    /// Every array is written as its values, each followed by ARRAY_SEPARATOR, so there is always a
    /// trailing separator: {1, 2} becomes "1 2 ". On reading, a null string gives null, an empty
    /// one an empty array, and any entry that fails to parse throws.
    /// </summary>
    public class XmlStringConverter : XmlConvert
    {
        /// <summary>
        /// Writing and reading both use this single character, so changing it breaks text that is
        /// already stored.
        /// </summary>
        public const char ARRAY_SEPARATOR = ' ';

        /// <summary>
        /// Each element goes through XmlConvert.ToString(bool), giving "true" or "false", so {true,
        /// false} becomes "true false ". A null array gives null rather than an empty string, so
        /// null and empty stay distinct when read back.
        /// </summary>
        public static string ToString(bool[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                // For an empty array the loop never runs and the result is the empty string, which
                // the reader turns back into an empty array.
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece is parsed by XmlConvert.ToBoolean, which accepts "true", "false", "1" and
        /// "0"; any other word makes it throw.
        /// </summary>
        public static bool[] ToBooleanArray(string s)
        {
            if (s == null)
                return null;

            // NormalizeSpace leaves one separator between entries, and RemoveEmptyEntries drops the
            // single empty entry that the empty text of an empty array splits into.
            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            // The length is the count of non-empty pieces, so "true false " yields two entries,
            // not three.
            bool[] array = new bool[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                // A failing parse throws out of the loop, so no partly filled array is ever
                // returned.
                array[i] = ToBoolean(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Written in decimal with any minus sign kept, e.g. {-5, 7} gives "-5 7 ".
        /// </summary>
        public static string ToString(sbyte[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece must lie in -128..127; text such as "200" makes ToSByte throw instead of
        /// wrapping.
        /// </summary>
        public static sbyte[] ToSByteArray(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            sbyte[] array = new sbyte[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToSByte(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Each byte becomes one decimal number, e.g. {0, 255} gives "0 255 ", not a base64 or hex
        /// block.
        /// </summary>
        public static string ToString(byte[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece must lie in 0..255, so "256" or "-1" throws.
        /// </summary>
        public static byte[] ToByteArray(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            byte[] array = new byte[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToByte(split[i]);
            }
            return array;
        }

        /// <summary>
        /// XmlConvert.ToString(char) gives a one-character string, so the text is exactly two
        /// characters per element: {'a', 'b'} gives "a b ". ToCharArray depends on this fixed
        /// width.
        /// </summary>
        public static string ToString(char[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// This reader neither normalizes nor splits, so the text must keep exactly the layout the
        /// writer produced; one extra or missing space shifts every later char.
        /// </summary>
        public static char[] ToCharArray(string s)
        {
            if (s == null)
                return null;

            // Each char is followed by ARRAY_SEPARATOR and may itself be whitespace, so the chars
            // are read from every other position instead of split.
            char[] array = new char[(s.Length + 1) / 2];
            // Worked case: "a b " has length 4, so (4 + 1) / 2 = 2 entries, read from s[0] and
            // s[2]. A space char survives too: {' ', 'x'} is written "  x " and read from
            // positions 0 and 2. An empty string gives zero entries.
            for (int i = 0; i < array.Length; i++)
            {
                // Only even positions are read; the separators at odd positions are never looked
                // at.
                array[i] = s[i * 2];
            }
            return array;
        }

        /// <summary>
        /// Written in decimal, e.g. {-1, 300} gives "-1 300 "; a null array gives null.
        /// </summary>
        public static string ToString(short[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece must lie in -32768..32767; out-of-range text throws.
        /// </summary>
        public static short[] ToInt16Array(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            short[] array = new short[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToInt16(split[i]);
            }
            return array;
        }

        /// <summary>
        /// This writer also serves ToString(Rectangle), which flattens its four components into an
        /// int array.
        /// </summary>
        public static string ToString(int[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// This is also the parser behind ToRectangle. An integer parser is used, so a piece such
        /// as "1.5" throws rather than being rounded.
        /// </summary>
        public static int[] ToInt32Array(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            int[] array = new int[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToInt32(split[i]);
            }
            return array;
        }

        /// <summary>
        /// The full 64-bit range is written as plain decimal digits.
        /// </summary>
        public static string ToString(long[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece must fit a long; a decimal point or exponent throws.
        /// </summary>
        public static long[] ToInt64Array(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            long[] array = new long[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToInt64(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Unsigned values are written without a sign, e.g. {65535} gives "65535 ".
        /// </summary>
        public static string ToString(ushort[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// A negative value such as "-1" cannot fit and throws.
        /// </summary>
        public static ushort[] ToUInt16Array(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            ushort[] array = new ushort[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToUInt16(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Same layout as the signed writers; values above int.MaxValue are written in full.
        /// </summary>
        public static string ToString(uint[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece must fit 0..4294967295.
        /// </summary>
        public static uint[] ToUInt32Array(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            uint[] array = new uint[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToUInt32(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Written in decimal digits across the full unsigned 64-bit range.
        /// </summary>
        public static string ToString(ulong[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// Each piece must fit a ulong; a negative value throws.
        /// </summary>
        public static ulong[] ToUInt64Array(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            ulong[] array = new ulong[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToUInt64(split[i]);
            }
            return array;
        }

        /// <summary>
        /// This writer is shared by every Vector, Quaternion, Matrix and Color writer. XmlConvert
        /// writes floats culture-independently, with infinities and NaN as "INF", "-INF" and "NaN",
        /// so the text does not depend on the machine's locale.
        /// </summary>
        public static string ToString(float[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        /// <summary>
        /// This is the common reader behind ToVector2, ToVector3, ToVector4, the vector array
        /// readers, ToQuaternion, ToMatrix and ToColor, so a change here affects all of them.
        /// </summary>
        public static float[] ToSingleArray(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            float[] array = new float[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToSingle(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Like the float writer, XmlConvert writes doubles in a culture-independent form.
        /// </summary>
        public static string ToString(double[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        public static double[] ToDoubleArray(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            double[] array = new double[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                array[i] = ToDouble(split[i]);
            }
            return array;
        }

        /// <summary>
        /// Each decimal is written by XmlConvert.ToString(decimal), followed by the separator.
        /// </summary>
        public static string ToString(decimal[] array)
        {
            if (array == null)
                return null;

            StringBuilder str = new StringBuilder();
            for (int i = 0; i < array.Length; i++)
            {
                str.Append(ToString(array[i]));
                str.Append(ARRAY_SEPARATOR);
            }
            return str.ToString();
        }

        public static decimal[] ToDecimalArray(string s)
        {
            if (s == null)
                return null;

            string[] split = s.NormalizeSpace().Split(ARRAY_SEPARATOR, StringSplitOptions.RemoveEmptyEntries);
            decimal[] array = new decimal[split.Length];
            for (int i = 0; i < split.Length; i++)
            {
                // The base XmlConvert.ToDecimal is called by its full name; it is the same parser
                // the other readers reach through inheritance.
                array[i] = System.Xml.XmlConvert.ToDecimal(split[i]);
            }
            return array;
        }

        /// <summary>
        /// The output is the float array form, "x y " with a trailing separator.
        /// </summary>
        public static string ToString(Vector2 vector)
        {
            // Worked case: (1.5, -2) gives "1.5 -2 ".
            float[] array = { vector.X, vector.Y };
            return ToString(array);
        }

        public static Vector2 ToVector2(string s)
        {
            // A null string gives a null array here, which the check below turns into
            // ArgumentException.
            float[] a = ToSingleArray(s);
            // The count must be exactly two, so "1 2 3" fails this check even though every piece
            // parses.
            if (a == null || a.Length != 2)
            {
                throw new ArgumentException("s does not contain Vector2 values");
            }
            return new Vector2(a[0], a[1]);
        }

        /// <summary>
        /// vector must not be null. Each vector already ends in a separator and one more space is
        /// added, so "1 2  3 4  " results, and reading it back relies on NormalizeSpace.
        /// </summary>
        public static string ToString(Vector2[] vector)
        {
            // An empty array gives the empty string, which ToVector2Array reads back as an empty
            // array.
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < vector.Length; i++)
            {
                str.Append(ToString(vector[i]));
                str.Append(" ");
            }
            return str.ToString();
        }

        /// <summary>
        /// The text is one flat list of components, read in pairs: "1 2 3 4" gives (1,2) and (3,4).
        /// A count that is not even throws.
        /// </summary>
        public static Vector2[] ToVector2Array(string s)
        {
            float[] a = ToSingleArray(s);
            // Empty text passes here, since zero floats is an even count and gives an empty array;
            // null text throws.
            if (a == null || a.Length % 2 != 0)
            {
                throw new ArgumentException("s does not contain Vector2[] values");
            }
            // The integer division is exact, because the count was just checked to be even.
            Vector2[] vectors = new Vector2[a.Length / 2];
            for (int i = 0; i < a.Length / 2; i++)
            {
                // Vector2 is a struct and array elements are variables, so X and Y are set on the
                // stored element in place; the array starts zeroed.
                vectors[i].X = a[i * 2];
                vectors[i].Y = a[i * 2 + 1];
            }
            return vectors;
        }

        /// <summary>
        /// Worked case: (1, 2, 3) gives "1 2 3 ".
        /// </summary>
        public static string ToString(Vector3 vector)
        {
            float[] array = { vector.X, vector.Y, vector.Z };
            return ToString(array);
        }

        public static Vector3 ToVector3(string s)
        {
            float[] a = ToSingleArray(s);
            // Exactly three floats are required; a null string also throws here.
            if (a == null || a.Length != 3)
            {
                throw new ArgumentException("s does not contain Vector3 values");
            }
            return new Vector3(a[0], a[1], a[2]);
        }

        /// <summary>
        /// Each vector's text is followed by one more space, so two vectors give "1 2 3  4 5 6  ".
        /// </summary>
        public static string ToString(Vector3[] vector)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < vector.Length; i++)
            {
                str.Append(ToString(vector[i]));
                str.Append(" ");
            }
            return str.ToString();
        }

        public static Vector3[] ToVector3Array(string s)
        {
            float[] a = ToSingleArray(s);
            // The component count must be a multiple of 3, e.g. 6 floats give 2 vectors.
            if (a == null || a.Length % 3 != 0)
            {
                throw new ArgumentException("s does not contain Vector3[] values");
            }
            // Worked case: "1 2 3 4 5 6" gives 6 floats and so 2 vectors.
            Vector3[] vectors = new Vector3[a.Length / 3];
            for (int i = 0; i < a.Length / 3; i++)
            {
                // Element i takes floats 3i, 3i+1 and 3i+2; for i = 1 that is a[3], a[4] and a[5].
                vectors[i].X = a[i * 3];
                vectors[i].Y = a[i * 3 + 1];
                vectors[i].Z = a[i * 3 + 2];
            }
            return vectors;
        }

        /// <summary>
        /// Written in X, Y, Z, W order, e.g. (0, 0, 0, 1) gives "0 0 0 1 ".
        /// </summary>
        public static string ToString(Vector4 vector)
        {
            float[] array = { vector.X, vector.Y, vector.Z, vector.W };
            return ToString(array);
        }

        public static Vector4 ToVector4(string s)
        {
            float[] a = ToSingleArray(s);
            // Exactly four floats are required, in the same order the writer used.
            if (a == null || a.Length != 4)
            {
                throw new ArgumentException("s does not contain Vector4 values");
            }
            return new Vector4(a[0], a[1], a[2], a[3]);
        }

        /// <summary>
        /// Each vector's text is followed by one more space; ToVector4Array reads this because the
        /// float reader normalizes spacing.
        /// </summary>
        public static string ToString(Vector4[] vector)
        {
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < vector.Length; i++)
            {
                str.Append(ToString(vector[i]));
                str.Append(" ");
            }
            return str.ToString();
        }

        public static Vector4[] ToVector4Array(string s)
        {
            float[] a = ToSingleArray(s);
            // The component count must be a multiple of 4, read in X, Y, Z, W order.
            if (a == null || a.Length % 4 != 0)
            {
                throw new ArgumentException("s does not contain Vector4[] values");
            }
            // The division is exact because the count was checked as a multiple of 4; empty text
            // gives an empty array.
            Vector4[] vectors = new Vector4[a.Length / 4];
            for (int i = 0; i < a.Length / 4; i++)
            {
                // Element i takes floats 4i to 4i+3; for i = 1 that is a[4] to a[7].
                vectors[i].X = a[i * 4];
                vectors[i].Y = a[i * 4 + 1];
                vectors[i].Z = a[i * 4 + 2];
                vectors[i].W = a[i * 4 + 3];
            }
            return vectors;
        }

        public static string ToString(Quaternion quaternion)
        {
            // Written in X, Y, Z, W order, the same order the Quaternion constructor takes when
            // reading.
            float[] array = { quaternion.X, quaternion.Y, quaternion.Z, quaternion.W };
            return ToString(array);
        }

        public static Quaternion ToQuaternion(string s)
        {
            // A null string or a count other than four throws ArgumentException.
            float[] a = ToSingleArray(s);
            if (a == null || a.Length != 4)
            {
                throw new ArgumentException("s does not contain Quaternion values");
            }
            // The four floats go to the constructor unchanged, so nothing normalizes them to unit
            // length.
            return new Quaternion(a[0], a[1], a[2], a[3]);
        }

        public static string ToString(Rectangle rectangle)
        {
            // Width and Height are written, not Right and Bottom, so the reader passes them
            // straight back to the Rectangle constructor.
            int[] array = { rectangle.X, rectangle.Y, rectangle.Width, rectangle.Height };
            return ToString(array);
        }

        public static Rectangle ToRectangle(string s)
        {
            // The integer reader is used, so "1.0 2 3 4" throws even though it holds four numbers.
            int[] a = ToInt32Array(s);
            if (a == null || a.Length != 4)
            {
                throw new ArgumentException("s does not contain Rectangle values");
            }
            // Worked case: "10 20 30 40" gives X = 10, Y = 20, Width = 30, Height = 40.
            return new Rectangle(a[0], a[1], a[2], a[3]);
        }

        public static string ToString(Matrix matrix)
        {
            // Row by row, M11 to M44; ToMatrix passes the 16 values to the constructor in the same
            // order.
            float[] array = new float[16];
            // Worked case: the identity matrix is written "1 0 0 0 0 1 0 0 0 0 1 0 0 0 0 1 ".
            array[0] = matrix.M11;
            array[1] = matrix.M12;
            array[2] = matrix.M13;
            array[3] = matrix.M14;
            array[4] = matrix.M21;
            array[5] = matrix.M22;
            array[6] = matrix.M23;
            array[7] = matrix.M24;
            array[8] = matrix.M31;
            array[9] = matrix.M32;
            array[10] = matrix.M33;
            array[11] = matrix.M34;
            array[12] = matrix.M41;
            array[13] = matrix.M42;
            array[14] = matrix.M43;
            array[15] = matrix.M44;

            return ToString(array);
        }

        public static Matrix ToMatrix(string s)
        {
            float[] a = ToSingleArray(s);
            // Exactly 16 floats are required; a null string also throws.
            if (a == null || a.Length != 16)
            {
                throw new ArgumentException("s does not contain Matrix values");
            }
            // The constructor takes M11 to M44 row by row, matching the order the writer filled
            // its array in.
            return new Matrix(
                a[0], a[1], a[2], a[3],
                a[4], a[5], a[6], a[7],
                a[8], a[9], a[10], a[11],
                a[12], a[13], a[14], a[15]);
        }

        /// <summary>
        /// ToVector4 scales each byte channel to the 0..1 range in R, G, B, A order, so opaque red
        /// gives "1 0 0 1 ".
        /// </summary>
        public static string ToString(Color color)
        {
            // The colour is written as four floats from ToVector4, not as bytes, so ToColor reads
            // floats.
            return ToString(color.ToVector4());
        }

        public static Color ToColor(string s)
        {
            // The floats go to Color's float constructors, which take channels on the same 0..1
            // scale the writer produced.
            float[] a = ToSingleArray(s);
            if (a != null)
            {
                // Three values are also accepted, so stored text may leave out alpha.
                if (a.Length == 3)
                {
                    // With three values the three-argument constructor supplies alpha.
                    return new Color(a[0], a[1], a[2]);
                }
                else if (a.Length == 4)
                {
                    return new Color(a[0], a[1], a[2], a[3]);
                }
            }
            // A null string, a value that fails to parse, or any count other than 3 or 4 ends
            // here.
            throw new ArgumentException("s does not contain Color values");
        }


        /// <summary>
        /// Types are matched exactly, so a derived or nullable type does not match. A type not
        /// listed throws NotImplementedException. A string value is returned as it is.
        /// </summary>
        public static object ToObject(string value, Type type)
        {
            // Each branch returns the value boxed as exactly the requested type, so a caller can
            // cast it straight back, e.g. (int)ToObject("5", typeof(int)) gives 5.
            if (type == typeof(short))
            {
                return ToInt16(value);
            }
            if (type == typeof(int))
            {
                return ToInt32(value);
            }
            if (type == typeof(long))
            {
                return ToInt64(value);
            }
            if (type == typeof(float))
            {
                // Single floats use the inherited ToSingle; the float[] case below applies the
                // same parser to each entry.
                return ToSingle(value);
            }
            if (type == typeof(decimal))
            {
                return ToDecimal(value);
            }
            if (type == typeof(double))
            {
                return ToDouble(value);
            }
            // Array types go to the array readers, so a null value gives a null array instead of
            // throwing.
            if (type == typeof(float[]))
            {
                return ToSingleArray(value);
            }
            if (type == typeof(decimal[]))
            {
                return ToDecimalArray(value);
            }
            if (type == typeof(double[]))
            {
                return ToDoubleArray(value);
            }
            if (type == typeof(short[]))
            {
                return ToInt16Array(value);
            }
            if (type == typeof(int[]))
            {
                return ToInt32Array(value);
            }
            if (type == typeof(long[]))
            {
                return ToInt64Array(value);
            }

            if (type == typeof(ushort))
            {
                return ToUInt16(value);
            }
            if (type == typeof(uint))
            {
                return ToUInt32(value);
            }
            if (type == typeof(ulong))
            {
                return ToUInt64(value);
            }
            if (type == typeof(ushort[]))
            {
                return ToUInt16Array(value);
            }
            if (type == typeof(uint[]))
            {
                return ToUInt32Array(value);
            }
            if (type == typeof(ulong[]))
            {
                return ToUInt64Array(value);
            }
            
            // Composite types reuse the readers above, so their count checks and ArgumentException
            // messages apply here as well.
            if (type == typeof(Vector2))
            {
                return ToVector2(value);
            }
            if (type == typeof(Vector3))
            {
                return ToVector3(value);
            }
            if (type == typeof(Vector4))
            {
                return ToVector4(value);
            }
            if (type == typeof(Vector2[]))
            {
                return ToVector2Array(value);
            }
            if (type == typeof(Vector3[]))
            {
                return ToVector3Array(value);
            }
            if (type == typeof(Vector4[]))
            {
                return ToVector4Array(value);
            }
            if (type == typeof(Matrix))
            {
                return ToMatrix(value);
            }
            if (type == typeof(Quaternion))
            {
                return ToQuaternion(value);
            }
            if (type == typeof(Rectangle))
            {
                return ToRectangle(value);
            }
            if (type == typeof(Color))
            {
                return ToColor(value);
            }
            // XmlConvert.ToChar needs text of exactly one character.
            if (type == typeof(char))
            {
                return ToChar(value);
            }
            if (type == typeof(string))
            {
                // The string is returned unchanged, null included.
                return value;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Dispatches on the runtime type of value. A boxed int? arrives here as int, since boxing
        /// a nullable yields its underlying type.
        /// </summary>
        public static string ObjectToString(object value)
        {
            // value must not be null, since GetType is called on it straight away.
            Type type = value.GetType();

            if (type == typeof(bool))
            {
                // Written by XmlConvert.ToString(bool) as "true" or "false".
                return ToString((bool)value);
            }

            if (type == typeof(short))
            {
                return ToString((short)value);
            }
            if (type == typeof(int))
            {
                return ToString((int)value);
            }
            if (type == typeof(long))
            {
                return ToString((long)value);
            }
            if (type == typeof(float))
            {
                return ToString((float)value);
            }
            if (type == typeof(decimal))
            {
                return ToString((decimal)value);
            }
            if (type == typeof(double))
            {
                return ToString((double)value);
            }
            if (type == typeof(float[]))
            {
                // Arrays go to the array writers, which end the text with a separator, e.g. a
                // float[] {1, 2} gives "1 2 ".
                return ToString((float[])value);
            }
            if (type == typeof(decimal[]))
            {
                return ToString((decimal[])value);
            }
            if (type == typeof(double[]))
            {
                return ToString((double[])value);
            }
            if (type == typeof(short[]))
            {
                return ToString((short[])value);
            }
            if (type == typeof(int[]))
            {
                return ToString((int[])value);
            }
            if (type == typeof(long[]))
            {
                return ToString((long[])value);
            }
            if (type == typeof(ushort))
            {
                return ToString((ushort)value);
            }
            if (type == typeof(uint))
            {
                return ToString((uint)value);
            }
            if (type == typeof(ulong))
            {
                return ToString((ulong)value);
            }
            if (type == typeof(ushort[]))
            {
                return ToString((ushort[])value);
            }
            if (type == typeof(uint[]))
            {
                return ToString((uint[])value);
            }
            if (type == typeof(ulong[]))
            {
                return ToString((ulong[])value);
            }

            if (type == typeof(Vector2))
            {
                // The cast unboxes the value, so the call binds to the Vector2 overload above
                // rather than any array overload.
                return ToString((Vector2)value);
            }
            if (type == typeof(Vector3))
            {
                return ToString((Vector3)value);
            }
            if (type == typeof(Vector4))
            {
                return ToString((Vector4)value);
            }
            if (type == typeof(Vector2[]))
            {
                // Vector arrays are written with an extra space between vectors, which ToObject
                // reads back through the normalizing float reader.
                return ToString((Vector2[])value);
            }
            if (type == typeof(Vector3[]))
            {
                return ToString((Vector3[])value);
            }
            if (type == typeof(Vector4[]))
            {
                return ToString((Vector4[])value);
            }
            if (type == typeof(Matrix))
            {
                return ToString((Matrix)value);
            }
            if (type == typeof(Quaternion))
            {
                return ToString((Quaternion)value);
            }
            if (type == typeof(Rectangle))
            {
                return ToString((Rectangle)value);
            }
            if (type == typeof(Color))
            {
                // Goes through the float form, so the text read back by ToObject is four floats on
                // the 0..1 scale.
                return ToString((Color)value);
            }
            if (type == typeof(char))
            {
                // Written as a one-character string, so a space char gives " ".
                return ToString((char)value);
            }
            if (type == typeof(string))
            {
                // The string is returned as it is, with no escaping for XML.
                return (string)value;
            }

            // Any type not listed above, including bool[] and the byte and char arrays, ends here.
            throw new NotImplementedException();
        }
    }
}
