/*
 * Tests the effect-parameter helpers and the height-map utilities. The effect tests run on a game
 * thread with a live graphics device and use BasicEffect's parameters. They find parameters by
 * name, semantic, type and element count, read and write values of many shapes, and read the
 * fallback UI hints. The height-map tests cover generation, resizing, smoothing, scaling and
 * normals on arrays, and loading, smoothing and noise textures on the device.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using RensaRio.Graphics;
using RensaRio.Tests.Support;
using RensaRio.Utilities;
using Xunit;

namespace RensaRio.Tests.Core
{
    public class GraphicsTests
    {
        [Fact]
        public void EffectExtensionFindsGetsAndSetsParametersOfABasicEffect()
        {
            GameThread.Run(game =>
            {
                BasicEffect effect = new BasicEffect(game.GraphicsDevice);
                // The search takes a name, a semantic, a parameter type and an element count; here
                // the name alone is enough to match.
                EffectParameter power = effect.FindFirstMatchingParameter("SpecularPower", "POWER", EffectParameterType.Single, 1);
                Assert.Equal("SpecularPower", power.Name);
                // BasicEffect's parameters carry no semantics, so a semantic search finds nothing.
                Assert.Null(effect.FindFirstMatchingParameter("Unknown", "POWER", EffectParameterType.Single, 1));
                Assert.Null(effect.FindFirstMatchingParameter("", EffectParameterType.Single, 1));
                // A null effect gives null instead of throwing.
                Assert.Null(((Effect)null).FindFirstMatchingParameter("SpecularPower", "", EffectParameterType.Single, 1));
                // Types match by category: a cube-texture request accepts a texture parameter, but
                // a scalar parameter does not match any texture type.
                Assert.True(EffectExtension.MatchTypeCategory(effect.Parameters["Texture"], EffectParameterType.TextureCube));
                Assert.False(EffectExtension.MatchTypeCategory(power, EffectParameterType.Texture2D));

                object value;
                Assert.True(power.TryToSetParameter(8f));
                Assert.True(power.TryToGetParameter(out value));
                Assert.Equal(8f, value);
                Assert.True(effect.TryToSetParameter("EmissiveColor", new Vector3(1, 2, 3)));
                Assert.True(effect.Parameters["EmissiveColor"].TryToGetParameter(out value));
                Assert.Equal(new Vector3(1, 2, 3), value);
                Assert.True(effect.TryToSetParameter("DiffuseColor", new Vector4(1, 2, 0, 0)));
                Assert.True(effect.Parameters["DiffuseColor"].TryToGetParameter(out value));
                Assert.Equal(new Vector4(1, 2, 0, 0), value);
                // A short array fills the leading components and leaves the rest at zero: [1, 2]
                // into a Vector3 gives (1, 2, 0).
                Assert.True(effect.TryToSetParameter("EmissiveColor", new[] { 1f, 2f }));
                Assert.Equal(new Vector3(1, 2, 0), effect.Parameters["EmissiveColor"].GetValueVector3());
                // A long array is cut to the parameter's width: of five floats written into a
                // Vector4, only the first four are kept.
                Assert.True(effect.TryToSetParameter("DiffuseColor", new[] { 1f, 2f, 3f, 4f, 5f }));
                Assert.Equal(new Vector4(1, 2, 3, 4), effect.Parameters["DiffuseColor"].GetValueVector4());
                // Integer arrays are converted to floats.
                Assert.True(effect.TryToSetParameter("EmissiveColor", new[] { 4, 5, 6 }));
                Assert.Equal(new Vector3(4, 5, 6), effect.Parameters["EmissiveColor"].GetValueVector3());
                // A bool array is refused for a float parameter, and so are a long value and a
                // string further down.
                Assert.False(power.TryToSetParameter(new[] { true }));
                Assert.True(effect.TryToSetParameter("WorldViewProj", Matrix.CreateScale(2)));
                Assert.Equal(Matrix.CreateScale(2), effect.Parameters["WorldViewProj"].GetValueMatrix());

                Assert.True(effect.Parameters["Texture"].TryToGetParameter(out value));
                // A texture parameter reads back as a name: empty while nothing is set, then the
                // Name of the texture assigned to it.
                Assert.Equal(string.Empty, value);
                Texture2D texture = new Texture2D(game.GraphicsDevice, 1, 1) { Name = "white" };
                Assert.True(effect.TryToSetParameter("Texture", texture));
                Assert.True(effect.Parameters["Texture"].TryToGetParameter(out value));
                Assert.Equal("white", value);

                Assert.False(power.TryToSetParameter(8L));
                // An unknown parameter name returns false instead of throwing.
                Assert.False(effect.TryToSetParameter("Missing", 1f));
                Assert.False(power.TryToSetParameter("text"));
            });
        }

        [Fact]
        public void EffectUiReadersFallBackWithoutAnnotations()
        {
            GameThread.Run(game =>
            {
                BasicEffect effect = new BasicEffect(game.GraphicsDevice);
                EffectParameter power = effect.Parameters["SpecularPower"];
                // With no annotations, the UI name and the description both fall back to the
                // parameter name and the category falls back to the parameter class; the widget is
                // None, and the range is 0 to 100 in steps of 0.1.
                Assert.Equal("SpecularPower", power.UIName());
                Assert.Equal("SpecularPower", power.UIDescription());
                Assert.Equal("Scalar", power.UICategory());
                Assert.Equal("Texture", effect.Parameters["Texture"].UICategory());
                Assert.Equal("None", power.UIWidget());
                Assert.Equal(new[] { 0f, 100f, 0.1f }, new[] { power.UIMin(), power.UIMax(), power.UIStep() });
            });
        }

        [Fact]
        public void HeightMapCreatesSmoothsScalesAndResizes()
        {
            // A 32×16 field gives one value per cell, all within 0 to 1 and not all equal.
            float[] field = HeightMap.Create(32, 16, 2);
            Assert.Equal(32 * 16, field.Length);
            Assert.All(field, h => Assert.InRange(h, 0f, 1f));
            Assert.True(field.Distinct().Count() > 1);

            float[] ramp = { 0, 1, 2, 3, 0, 1, 2, 3 };
            HeightMap.Resize(ref ramp, 4, 2, 8, 2);
            // Widening each row from 4 to 8 interpolates between neighbours and repeats the last
            // value: 0, 0.5, 1, 1.5, 2, 2.5, 3, 3.
            Assert.Equal(new[] { 0, 0.5f, 1, 1.5f, 2, 2.5f, 3, 3 }, ramp.Take(8));

            float[] flat = Enumerable.Repeat(1f, 9).ToArray();
            HeightMap.Smooth(ref flat, 3, 3, 1);
            Assert.Equal(1f, flat[4]);
            // With radius 1, each cell is averaged over a full 3×3 window and cells outside the
            // map count as 0: the centre sees nine ones and stays 1, while the corner sees only
            // four and gets 4/9.
            Assert.Equal(4f / 9f, flat[0], 5);
            // After scaling with 9, the centre cell, which held 1, reads 9.
            HeightMap.Scale(ref flat, 9);
            Assert.Equal(9f, flat[4], 5);
        }

        [Fact]
        public void HeightMapNormalsLeanAwayFromTheSlope()
        {
            float[] slope = new float[9];
            for (int i = 0; i < 9; i++)
                slope[i] = i % 3;
            // In each row the heights go 0, 1, 2 as x increases; with that slope the centre normal
            // leans toward negative X and stays in the XY plane, while the normal at cell 0 points
            // straight up.
            Vector3[] normals = HeightMap.CreateNormalField(ref slope, 3, 3, 1);
            Assert.Equal(Vector3.Up, normals[0]);
            Assert.True(normals[4].X < 0 && normals[4].Y > 0);
            Assert.Equal(0f, normals[4].Z, 5);
            Assert.Equal(1f, normals[4].Length(), 5);
            // A 4×3 size does not match the nine heights, so the call throws.
            Assert.Throws<ArgumentException>(() => HeightMap.CreateNormalField(ref slope, 4, 3, 1));

            Vector3[] positions = slope.Select((h, i) => new Vector3(i % 3, h, i / 3)).ToArray();
            // Working out the centre normal from positions built as (x, height, z) gives the same
            // vector as the normal field does.
            Assert.Equal(normals[4], HeightMap.CreateNormalAt(1, 1, ref positions, 3, 3, 1));
            Quaternion rotation = Quaternion.CreateFromAxisAngle(Vector3.Forward, MathHelper.PiOver2);
            HeightMap.RotateNormalField(ref normals, rotation);
            // After rotation the normal at cell 0, which pointed up, equals up turned by the
            // quaternion.
            Assert.Equal(Vector3.Transform(Vector3.Up, rotation), normals[0]);
        }

        [Fact]
        public void HeightMapTexturesRoundTripOnTheDevice()
        {
            GameThread.Run(game =>
            {
                Texture2D source = new Texture2D(game.GraphicsDevice, 2, 2);
                source.SetData(new[] { Color.Black, Color.White, new Color(255, 0, 0), Color.Black });
                // Loading a texture reads black as 0 and reads both white and pure red as 1.
                Assert.Equal(new[] { 0f, 1f, 1f, 0f }, HeightMap.FromTexture(source));

                Texture2D smooth = HeightMap.Smooth(source, 1);
                // Smoothing a texture gives one in Single format; with radius 1 on a 2×2 map, the
                // first cell sums 0+1+1+0 over nine slots and gets 2/9.
                Assert.Equal(SurfaceFormat.Single, smooth.Format);
                float[] read = HeightMap.FromTexture(smooth);
                Assert.Equal(2f / 9f, read[0], 5);

                Texture2D noise = HeightMap.FromPerlinNoise(game.GraphicsDevice, 8, 8, 1);
                float[] heights = new float[64];
                noise.GetData(heights);
                Assert.All(heights, h => Assert.InRange(h, 0f, 1f));
                // For a Single-format texture, the helper returns the same values as calling
                // GetData directly.
                Assert.Equal(heights, HeightMap.FromTexture(noise));

                Texture2D random = HeightMap.FromRandomNoise(game.GraphicsDevice, 4);
                Vector4[] directions = new Vector4[16];
                random.GetData(directions);
                // Every texel of the random-noise texture holds an xyz direction of unit length.
                Assert.All(directions, d => Assert.Equal(1f, new Vector3(d.X, d.Y, d.Z).Length(), 4));

                Texture2D packed = new Texture2D(game.GraphicsDevice, 4, 4, false, SurfaceFormat.Dxt1);
                // A block-compressed format cannot be loaded as a height map.
                Assert.Throws<NotSupportedException>(() => HeightMap.FromTexture(packed));
            });
        }
    }
}
