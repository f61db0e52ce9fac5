// Stand-in for the Unity engine (UnityEngine): global random numbers (xorshift128), computed for real; only members the game's scripts call.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static uint s0, s1, s2, s3;
        private static int sSeed;

        static Random()
        {
            seed = Environment.TickCount;
        }

        // Setting the seed restarts the sequence; the same seed gives the same numbers.
        public static int seed
        {
            get => sSeed;
            set
            {
                sSeed = value;
                s0 = (uint)value;
                s1 = s0 * 1812433253u + 1u;
                s2 = s1 * 1812433253u + 1u;
                s3 = s2 * 1812433253u + 1u;
            }
        }

        private static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
            return s3;
        }

        // Uniform in [0, 1], both ends included.
        public static float value => (Next() & 0x7FFFFFu) / (float)0x7FFFFF;

        // Both ends included.
        public static float Range(float min, float max) => min + (max - min) * value;

        // max is excluded, unless min == max; with max < min the result lies in (max, min].
        public static int Range(int min, int max)
        {
            long span = (long)max - min;
            if (span == 0)
            {
                return min;
            }
            if (span > 0)
            {
                return (int)(min + (long)(Next() % (ulong)span));
            }
            return (int)(min - (long)(Next() % (ulong)(-span)));
        }

        public static Vector2 insideUnitCircle
        {
            get
            {
                float r = MathF.Sqrt(value);
                float a = value * 2f * MathF.PI;
                return new Vector2(r * MathF.Cos(a), r * MathF.Sin(a));
            }
        }
    }
}
