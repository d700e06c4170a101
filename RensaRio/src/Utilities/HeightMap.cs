using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace RensaRio.Utilities
{
    /// <summary>
    /// A utility class with methods to create height maps.
    /// </summary>
    public static class HeightMap
    {
        #region Methods
        /// <summary>
        /// Creates a height map from perlin noise.
        /// </summary>
        /// <param name="width">The width of the height map.</param>
        /// <param name="length">The length of the height map.</param>
        /// <returns>A flat array containing the height map.</returns>
        public static float[] Create(int width, int length)
        {
            float[] heightField = null;
            Create(ref heightField, width, length, 0);
            return heightField;
        }

        /// <summary>
        /// Creates a height map from perlin noise.
        /// </summary>
        /// <param name="width">The width of the height map.</param>
        /// <param name="length">The length of the height map.</param>
        /// <param name="smoothsteps">The number of smoothing algorithms applied to the height map.</param>
        /// <returns>A flat array containing the height map.</returns>
        public static float[] Create(int width, int length, int smoothsteps)
        {
            float[] heightField = null;
            Create(ref heightField, width, length, smoothsteps);
            return heightField;
        }

        /// <summary>
        /// Creates a height map from perlin noise.
        /// </summary>
        /// <param name="field">A flat array to store the height map in.</param>
        /// <param name="width">The width of the height map.</param>
        /// <param name="length">The length of the height map.</param>
        /// <param name="smoothsteps">The number of smoothing algorithms applied to the height map.</param>
        public static void Create(ref float[] field, int width, int length, int smoothsteps)
        {
            // The noise is generated on a grid padded by offset cells on every side and only the
            // inner width by length block is kept. Smoothing averages fewer neighbours along the
            // edges, so the padding keeps that edge effect out of the returned map.
            Perlin perlin = Perlin.GenerateInstance();
            int offset = 5;
            // With width 100 and offset 5 the noise grid is 110 wide; the copy loop below takes
            // columns 5 to 104.
            int newWidth  = width  + offset * 2;
            int newLength = length + offset * 2;

            float[] noise = new float[newWidth * newLength];
            int index  = 0;

            for (int y = 0; y < newLength; y++)
            {
                for (int x = 0; x < newWidth; x++)
                {
                    index = x + (y * newWidth);
                    // Noise values are clamped to the range 0 to 1, so every height in the result
                    // lies in that range before smoothing, and smoothing only averages them.
                    noise[index] = MathHelper.Clamp(perlin.Noise2D(x, y), 0, 1);
                }
            }

            // Zero or negative smoothsteps skips smoothing entirely.
            if (smoothsteps > 0)
                Smooth(ref noise, newWidth, newLength, smoothsteps);

            // Array.Resize allocates when field is null and otherwise keeps the existing leading
            // values, but every slot is overwritten below, so the caller's earlier contents never
            // survive.
            Array.Resize<float>(ref field, width * length);
            index = 0;

            // Rows and columns run from offset up to the padded size minus offset, which yields
            // exactly width times length values in row-major order.
            for (int y = offset; y < newLength - offset; y++)
            {
                for (int x = offset; x < newWidth - offset; x++)
                {
                    field[index++] = noise[x + (y * newWidth)];
                }
            }
        }

        /// <summary>
        /// Creates a new height map from a texture, using the first channel of each texel.
        /// </summary>
        /// <param name="heightmap">The texture to create the height map from.</param>
        public static float[] FromTexture(Texture2D heightmap)
        {
            float[] field = null;

            FromTexture(heightmap, ref field);

            return field;
        }

        /// <summary>
        /// Creates a new height map from a texture, using the first channel of each texel.
        /// </summary>
        /// <param name="heightmap">The texture to create the height map from.</param>
        /// <param name="field">The float array with which to populate.</param>
        public static void FromTexture(Texture2D heightmap, ref float[] field)
        {
            // The field is sized to one value per texel before the format is checked, so an
            // unsupported format still leaves the caller's array resized when the exception is
            // thrown.
            Array.Resize<float>(ref field, heightmap.Width * heightmap.Height);

            // Only the first component of each texel becomes the height. For Color and the other
            // normalized formats it falls in the range 0 to 1; for the float and half formats it
            // is taken unscaled.
            switch (heightmap.Format)
            {
                // Alpha8 has only an alpha channel, so its alpha value is used as the height.
                case SurfaceFormat.Alpha8:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Alpha8[] alpha8
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Alpha8[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Alpha8>(alpha8);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = alpha8[i].ToAlpha();
                    break;

                case SurfaceFormat.Bgr565:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Bgr565[] bgr565
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Bgr565[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Bgr565>(bgr565);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = bgr565[i].ToVector3().X;
                    break;

                case SurfaceFormat.Bgra4444:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Bgra4444[] bgra4444
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Bgra4444[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Bgra4444>(bgra4444);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = bgra4444[i].ToVector4().X;
                    break;

                case SurfaceFormat.Bgra5551:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Bgra5551[] bgra5551
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Bgra5551[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Bgra5551>(bgra5551);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = bgra5551[i].ToVector4().X;
                    break;

                case SurfaceFormat.Color:
                    Color[] color = new Color[field.Length];
                    heightmap.GetData<Color>(color);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = color[i].ToVector4().X;
                    break;

                case SurfaceFormat.HalfSingle:
                    Microsoft.Xna.Framework.Graphics.PackedVector.HalfSingle[] halfsingle
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.HalfSingle[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.HalfSingle>(halfsingle);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = halfsingle[i].ToSingle();
                    break;

                case SurfaceFormat.HalfVector2:
                    Microsoft.Xna.Framework.Graphics.PackedVector.HalfVector2[] halfvector2
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.HalfVector2[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.HalfVector2>(halfvector2);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = halfvector2[i].ToVector2().X;
                    break;

                case SurfaceFormat.HalfVector4:
                    Microsoft.Xna.Framework.Graphics.PackedVector.HalfVector4[] halfvector4
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.HalfVector4[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.HalfVector4>(halfvector4);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = halfvector4[i].ToVector4().X;
                    break;

                case SurfaceFormat.Rg32:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Rg32[] rg32
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Rg32[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Rg32>(rg32);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = rg32[i].ToVector2().X;
                    break;

                case SurfaceFormat.Rgba1010102:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Rgba1010102[] rgba1010102
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Rgba1010102[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Rgba1010102>(rgba1010102);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = rgba1010102[i].ToVector4().X;
                    break;

                case SurfaceFormat.Rgba64:
                    Microsoft.Xna.Framework.Graphics.PackedVector.Rgba64[] rgba64
                        = new Microsoft.Xna.Framework.Graphics.PackedVector.Rgba64[field.Length];
                    heightmap.GetData<Microsoft.Xna.Framework.Graphics.PackedVector.Rgba64>(rgba64);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = rgba64[i].ToVector4().X;
                    break;

                case SurfaceFormat.Single:
                    float[] single = new float[field.Length];
                    heightmap.GetData<float>(single);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = single[i];
                    break;

                case SurfaceFormat.Vector2:
                    Vector2[] vector2 = new Vector2[field.Length];
                    heightmap.GetData<Vector2>(vector2);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = vector2[i].X;
                    break;

                case SurfaceFormat.Vector4:
                    Vector4[] vector4 = new Vector4[field.Length];
                    heightmap.GetData<Vector4>(vector4);
                    for (int i = 0; i < field.Length; i++)
                        field[i] = vector4[i].X;
                    break;

                // Any format not listed, such as compressed formats, cannot be read per texel here
                // and throws.
                default:
                    throw new NotSupportedException(String.Format("Surface format {0} is not supported.", heightmap.Format));
            }
        }

        /// <summary>
        /// Smooths a height map by applying an average filter.
        /// </summary>
        /// <param name="heightField">The heightfield to smooth.</param>
        /// <param name="width">The width of the heightfield.</param>
        /// <param name="length">The length of the heightfield.</param>
        /// <param name="smoothsteps">The amount of smoothing applied to the heightfield.</param>
        public static void Smooth(ref float[] heightField, int width, int length, int smoothsteps)
        {
            // Box filter over the 3 by 3 neighbourhood. Each pass reads only from heightField and
            // writes into temp, then copies temp back, so a cell never sees neighbours already
            // smoothed in the same pass.
            // The temp buffer is allocated once and reused by every pass.
            float[] temp = new float[heightField.Length];
            int index = 0;

            for (int i = 0; i < smoothsteps; i++)
            {
                index = 0;
                for (int z = 0; z < length; z++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        index = x + (z * width);
                        temp[index] = 0;
                        temp[index] += heightField[index];

                        // Neighbours that fall outside the grid are skipped, yet the sum is still
                        // divided by 9. Edge cells sum 6 values and corner cells 4, so border
                        // heights shrink with every pass. A corner of four 1.0 values becomes 4/9,
                        // about 0.44.
                        if (x > 0)
                        {
                            temp[index] += heightField[index - 1];
                            if (z > 0)
                                temp[index] += heightField[index - 1 - width];
                            if (z < length - 1)
                                temp[index] += heightField[index - 1 + width];
                        }

                        if (x < width - 1)
                        {
                            temp[index] += heightField[index + 1];
                            if (z > 0)
                                temp[index] += heightField[index + 1 - width];
                            if (z < length - 1)
                                temp[index] += heightField[index + 1 + width];
                        }

                        if (z > 0)
                            temp[index] += heightField[index - width];
                        if (z < length - 1)
                            temp[index] += heightField[index + width];

                        temp[index] = temp[index] / 9;
                    }
                }
                // The result is written back into the caller's array, so the input is modified in
                // place.
                Array.Copy(temp, heightField, heightField.Length);
            }
        }

        /// <summary>
        /// Scales the height of a height map.
        /// </summary>
        /// <param name="heightField">The height map to scale.</param>
        /// <param name="scale">The scale value with which the height map is multiplied.</param>
        public static void Scale(ref float[] heightField, float scale)
        {
            for (int i = 0; i < heightField.Length; i++)
                heightField[i] *= scale;
        }

        /// <summary>
        /// Resizes the height map to new dimensions. Uses bilinear interpolation.
        /// </summary>
        /// <param name="heightField">The height map to resize.</param>
        /// <param name="oldWidth">The width of the height map.</param>
        /// <param name="oldHeight">The height of the height map.</param>
        /// <param name="newWidth">The new width of the height map.</param>
        /// <param name="newHeight">The new height of the height map.</param>
        public static void Resize(ref float[] heightField, int oldWidth, int oldHeight, int newWidth, int newHeight)
        {
            // Equal dimensions return the input array untouched rather than a copy.
            if (newWidth == oldWidth && newHeight == oldHeight)
                return;

            float[] newHeightField = new float[newWidth * newHeight];

            // Resizing 4 wide to 8 wide gives xFactor 0.5, so new column 3 samples source x 1.5.
            float xFactor = (float)oldWidth / newWidth;
            float yFactor = (float)oldHeight / newHeight;

            for (int y = 0; y < newHeight; y++)
            {
                for (int x = 0; x < newWidth; x++)
                {
                    float sourceX = x * xFactor;
                    float sourceY = y * yFactor;
                    
                    // The nearest source texel is found by rounding and clamping. At sourceX 1.5
                    // Math.Round uses banker's rounding and returns 2, so xOffset becomes -0.5 and
                    // the second texel is taken at column 1.
                    int x1 = (int)MathHelper.Clamp((float)Math.Round(sourceX), 0, oldWidth - 1);
                    int y1 = (int)MathHelper.Clamp((float)Math.Round(sourceY), 0, oldHeight - 1);

                    float xOffset = sourceX - x1;
                    float yOffset = sourceY - y1;

                    // The second sample lies on the side the offset points to: +1 when sourceX is
                    // past x1, and -1 otherwise, which includes an exact hit.
                    int x2 = xOffset > 0 ? 1 : -1;
                    int y2 = yOffset > 0 ? 1 : -1;

                    // Clamping at the last column makes x2 equal to x1, so both samples are the
                    // same texel and the result is that texel's value.
                    x2 = MathHelper.Clamp(x2 + x1, 0, oldWidth - 1);
                    y2 = MathHelper.Clamp(y2 + y1, 0, oldHeight - 1);

                    float p1 = heightField[x1 + (y1 * oldWidth)];
                    float p2 = heightField[x2 + (y1 * oldWidth)];

                    float p3 = heightField[x1 + (y2 * oldWidth)];
                    float p4 = heightField[x2 + (y2 * oldWidth)];

                    // The second texel lies on the side the offset points to, so the weight
                    // towards it is the offset's size, between 0 and 0.5.
                    float i1 = MathHelper.Lerp(p1, p2, Math.Abs(xOffset));
                    float i2 = MathHelper.Lerp(p3, p4, Math.Abs(xOffset));

                    newHeightField[x + (y * newWidth)] = MathHelper.Lerp(i1, i2, Math.Abs(yOffset));
                }
            }

            // The caller's reference is replaced with a new array; other references to the old
            // array keep the old size and data.
            heightField = newHeightField;
        }

        /// <summary>
        /// Creates a normal field from a height field.
        /// </summary>
        /// <param name="heightField">The height field from which to create the normal field.</param>
        /// <param name="width">The width of the height field.</param>
        /// <param name="length">The length of the heightfield.</param>
        /// <param name="height">The multiplier for the height at each flat position. Lower values will create more extreme normals.</param>
        /// <returns>The normals for every position of the height field.</returns>
        public static Vector3[] CreateNormalField(ref float[] heightField, int width, int length, float height)
        {
            // The length is checked first so that the flat indexing in CreateNormalAt stays inside
            // the array.
            if (heightField.Length != width * length)
                throw new ArgumentException(" does not match with given width and length arguments");

            Vector3[] field = new Vector3[heightField.Length];
            int index = 0;
            for (int z = 0; z < length; z++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Normals are laid out in the same row-major order as the heights, so field[x
                    // + z * width] matches heightField[x + z * width].
                    field[index] = CreateNormalAt(x, z, ref heightField, width, length, height);
                    index++;
                }
            }

            return field;
        }

        /// <summary>
        /// Creates a normal at an x,z position from a height field.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="heightField">The height field from which to create the normal.</param>
        /// <param name="width">The width of the heightfield.</param>
        /// <param name="length">The length of the heightfield.</param>
        /// <param name="height">The multiplier for the height at each flat position. Lower values will create more extreme normals.</param>
        /// <returns>The normal at the position given.</returns>
        public static Vector3 CreateNormalAt(int x, int z, ref float[] heightField, int width, int length, float height)
        {
            // Diagonal neighbours carry half the weight of the direct neighbours in the slope
            // sums.
            float corner = 0.5f;
            float side   = 1f;

            int index = x + (z * width);
            Vector3 normal = Vector3.Up;

            // Cells on the outer border have no full ring of neighbours and keep Vector3.Up.
            if (x > 0 && z > 0 && x < width - 1 && z < length - 1)
            {
                float nw = heightField[index - width - 1] * corner;
                float n  = heightField[index - width]     * side;
                float ne = heightField[index - width + 1] * corner;
                float w  = heightField[index - 1]         * side;
                float e  = heightField[index + 1]         * side;
                float sw = heightField[index + width - 1] * corner;
                float s  = heightField[index + width]     * side;
                float se = heightField[index + width + 1] * corner;

                // The horizontal term is the west column minus the east column, and the vertical
                // term is the north row minus the south row. Each becomes an unnormalized
                // component of the normal before scaling.
                float horizontal = (nw + w + sw) - (ne + e + se);
                float vertical   = (nw + n + ne) - (sw + s + se);

                // 1f / height is the Y component, so a smaller height makes Y larger and the
                // normal closer to straight up. A height of 0 makes Y infinite before
                // normalization.
                normal = new Vector3(horizontal, 1f / height, vertical);
                normal.Normalize();
            }

            return normal;
        }

        /// <summary>
        /// Recreates the normal at a given x,z position from a height field.
        /// </summary>
        /// <param name="x">The x coordinate.</param>
        /// <param name="z">The z coordinate.</param>
        /// <param name="positions">The positions from which to recreate the normal.</param>
        /// <param name="width">The width of the heightfield.</param>
        /// <param name="length">The length of the heightfield.</param>
        /// <param name="height">The multiplier for the height at each flat position. Lower values will create more extreme normals.</param>
        /// <returns>The normal at the position given.</returns>
        public static Vector3 CreateNormalAt(int x, int z, ref Vector3[] positions, int width, int length, float height)
        {
            // Same stencil as the float overload, but reading the Y of each position, so the
            // positions must be laid out in the same row-major grid.
            float corner = 0.5f;
            float side = 1f;

            int index = x + (z * width);
            Vector3 normal = Vector3.Up;

            if (x > 0 && z > 0 && x < width - 1 && z < length - 1)
            {
                float nw = positions[index - width - 1].Y * corner;
                float n = positions[index - width].Y      * side;
                float ne = positions[index - width + 1].Y * corner;
                float w = positions[index - 1].Y          * side;
                float e = positions[index + 1].Y          * side;
                float sw = positions[index + width - 1].Y * corner;
                float s = positions[index + width].Y      * side;
                float se = positions[index + width + 1].Y * corner;

                float horizontal = (nw + w + sw) - (ne + e + se);
                float vertical = (nw + n + ne) - (sw + s + se);

                normal = new Vector3(horizontal, 1f / height, vertical);
                normal.Normalize();
            }

            return normal;
        }

        /// <summary>
        /// Rotates a normal field by a given quaternion rotation.
        /// </summary>
        /// <param name="field">The normals to rotate.</param>
        /// <param name="rotation">The rotation to apply to the normals.</param>
        public static void RotateNormalField(ref Vector3[] field, Quaternion rotation)
        {
            Matrix m = Matrix.CreateFromQuaternion(rotation);
            RotateNormalField(ref field, m);
        }

        /// <summary>
        /// Rotates a normal field by a given transformation matrix.
        /// </summary>
        /// <param name="field">The normals to rotate.</param>
        /// <param name="rotation">The rotation to apply to the normals.</param>
        public static void RotateNormalField(ref Vector3[] field, Matrix rotation)
        {
            // TransformNormal ignores the translation part of the matrix. Results are not
            // renormalized, so a scaling matrix changes their length.
            for (int i = 0; i < field.Length; i++)
                Vector3.TransformNormal(ref field[i], ref rotation, out field[i]);
        }

        /// <summary>
        /// Smooths a height map texture and returns the result as a new texture.
        /// </summary>
        /// <param name="texture">The texture to smooth.</param>
        /// <param name="smoothsteps">The number of times the smoothing algorithm is applied.</param>
        /// <returns>A texture with a smoothed height map.</returns>
        public static Texture2D Smooth(Texture2D texture, int smoothsteps)
        {
            float[] heightMap = HeightMap.FromTexture(texture);
            Smooth(ref heightMap, texture.Width, texture.Height, smoothsteps);

            // The smoothed result is always stored as SurfaceFormat.Single, whatever the source
            // format was, and the source texture is left unchanged.
            Texture2D tex = new Texture2D(texture.GraphicsDevice, texture.Width, texture.Height, false, SurfaceFormat.Single);
            tex.SetData<float>(heightMap);

            return tex;
        }

        /// <summary>
        /// Creates a new height map from perlin noise.
        /// </summary>
        /// <param name="graphics">The GraphicsDevice to create the height map with.</param>
        /// <param name="width">The width of the height map.</param>
        /// <param name="height">The height of the height map.</param>
        /// <returns>A texture with a height map from perlin noise.</returns>
        public static Texture2D FromPerlinNoise(GraphicsDevice graphics, int width, int height)
        {
            return FromPerlinNoise(graphics, width, height, 0);
        }

        /// <summary>
        /// Creates a new height map from perlin noise.
        /// </summary>
        /// <param name="graphics">The GraphicsDevice to create the height map with.</param>
        /// <param name="width">The width of the height map.</param>
        /// <param name="height">The height of the height map.</param>
        /// <param name="smoothsteps">The number of smoothing algorithms applied to the height map.</param>
        /// <returns>A texture with a height map from perlin noise.</returns>
        public static Texture2D FromPerlinNoise(GraphicsDevice graphics, int width, int height, int smoothsteps)
        {
            float[] field = Create(width, height, smoothsteps);

            Texture2D texture = new Texture2D(graphics, width, height, false, SurfaceFormat.Single);
            texture.SetData<float>(field);

            return texture;
        }

        /// <summary>
        /// Creates a new texture from random noise.
        /// </summary>
        /// <param name="graphics">The GraphicsDevice to create the texture with.</param>
        /// <param name="size">The dimensions of the texture.</param>
        /// <returns>A two dimensional texture with random noise.</returns>
        public static Texture2D FromRandomNoise(GraphicsDevice graphics, int size)
        {
            Random random = new Random();
            Texture2D tex = new Texture2D(graphics, size, size, false, SurfaceFormat.Vector4);
            Vector4[] data = new Vector4[size * size];

            for (int i = 0; i < size * size; i++)
            {
                // Each texel holds a random direction normalized to unit length, with W fixed at
                // 1. A zero vector would normalize to NaN components.
                Vector3 dir = new Vector3(
                    (float)(random.NextDouble() * 2f - 1f),
                    (float)(random.NextDouble() * 2f - 1f),
                    (float)(random.NextDouble() * 2f - 1f));
                dir.Normalize();

                data[i].X = dir.X;
                data[i].Y = dir.Y;
                data[i].Z = dir.Z;
                data[i].W = 1f;
            }
            tex.SetData(data);

            return tex;
        }
        #endregion
    }
}
