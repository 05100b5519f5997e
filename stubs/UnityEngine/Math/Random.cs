// Stands in for Unity's UnityEngine.Random (called members only), one shared generator.
using System;

namespace UnityEngine
{
    public static class Random
    {
        private static readonly object Gate = new object();
        private static System.Random generator = new System.Random();

        public static void InitState(int seed)
        {
            lock (Gate)
                generator = new System.Random(seed);
        }

        // Integers: max is excluded (min is returned when min == max; when min > max the result
        // is in (max, min], as in Unity).
        public static int Range(int minInclusive, int maxExclusive)
        {
            lock (Gate)
            {
                if (minInclusive < maxExclusive)
                    return (int)generator.NextInt64(minInclusive, maxExclusive);
                if (minInclusive > maxExclusive)
                    return (int)generator.NextInt64(maxExclusive, minInclusive) + 1;
                return minInclusive;
            }
        }

        // Floats: both ends included.
        public static float Range(float minInclusive, float maxInclusive)
        {
            float t;
            lock (Gate)
                t = generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return minInclusive + (maxInclusive - minInclusive) * t;
        }
    }
}
