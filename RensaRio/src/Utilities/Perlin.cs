using System;
using Microsoft.Xna.Framework;

namespace RensaRio.Utilities
{
    /// <summary>
    /// Fractal value noise: each octave gives every point of an integer lattice a pseudo-random
    /// value from the seed and interpolates smoothly between them; octaves of doubling frequency
    /// and halving weight are summed. Results lie in 0..1. The first octave's lattice is 16 units
    /// wide, so neighbouring whole-number samples differ only a little and none is forced to zero.
    /// </summary>
    public class Perlin
    {
        private const int Octaves = 4;
        private const float Frequency = 1f / 16f;
        private const float Persistence = 0.5f;

        private int seed;

        public Perlin(int seed)
        {
            this.seed = seed;
        }

        /// <summary>
        /// Creates a noise generator with a random seed.
        /// </summary>
        public static Perlin GenerateInstance()
        {
            return new Perlin(new Random().Next());
        }

        public float Noise2D(float x, float y)
        {
            float total = 0;
            float weights = 0;
            float amplitude = 1;
            float frequency = Frequency;

            for (int octave = 0; octave < Octaves; octave++)
            {
                total += Interpolated(x * frequency, y * frequency, octave) * amplitude;
                weights += amplitude;
                amplitude *= Persistence;
                frequency *= 2;
            }

            return total / weights;
        }

        private float Interpolated(float x, float y, int octave)
        {
            int x0 = (int)Math.Floor(x);
            int y0 = (int)Math.Floor(y);
            float fx = MathHelper.SmoothStep(0, 1, x - x0);
            float fy = MathHelper.SmoothStep(0, 1, y - y0);

            float top = MathHelper.Lerp(Lattice(x0, y0, octave), Lattice(x0 + 1, y0, octave), fx);
            float bottom = MathHelper.Lerp(Lattice(x0, y0 + 1, octave), Lattice(x0 + 1, y0 + 1, octave), fx);
            return MathHelper.Lerp(top, bottom, fy);
        }

        /// <summary>
        /// An integer hash of the lattice point, octave and seed, scaled to 0..1.
        /// </summary>
        private float Lattice(int x, int y, int octave)
        {
            unchecked
            {
                int n = x * 1619 + y * 31337 + octave * 6971 + seed * 1013;
                n = (n << 13) ^ n;
                n = n * (n * n * 15731 + 789221) + 1376312589;
                return (n & int.MaxValue) / (float)int.MaxValue;
            }
        }
    }
}
