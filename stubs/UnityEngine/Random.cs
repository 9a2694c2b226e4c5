// Stand-in for UnityEngine's Random (Unity is not on this machine): a seedable xorshift128 generator.
// It starts from a fixed seed (0) so runs are repeatable; InitState reseeds it.
namespace UnityEngine
{
    public static class Random
    {
        static uint s0, s1, s2, s3;

        static Random()
        {
            InitState(0);
        }

        public static void InitState(int seed)
        {
            s0 = (uint)seed;
            s1 = s0 * 1812433253u + 1;
            s2 = s1 * 1812433253u + 1;
            s3 = s2 * 1812433253u + 1;
        }

        static uint Next()
        {
            uint t = s0 ^ (s0 << 11);
            s0 = s1;
            s1 = s2;
            s2 = s3;
            return s3 = s3 ^ (s3 >> 19) ^ t ^ (t >> 8);
        }

        // 0 to 1, both inclusive.
        public static float value => (Next() & 0x7FFFFF) / 8388607f;

        public static float Range(float min, float max) => min + (max - min) * value;

        // max is exclusive (as Unity; with max < min it counts down from min).
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return max > min ? min + (int)(Next() % (uint)(max - min)) : min - (int)(Next() % (uint)(min - max));
        }
    }
}
