// Stands in for UnityEngine.Random, the engine's seeded random numbers.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random _random = new System.Random();

        public static void InitState(int seed) => _random = new System.Random(seed);

        /// <summary>Between 0 and 1, both included.</summary>
        public static float value => (float)(_random.Next() / (double)(int.MaxValue - 1));

        /// <summary>Excludes max; a reversed range returns a value in (max, min].</summary>
        public static int Range(int minInclusive, int maxExclusive)
        {
            if (minInclusive < maxExclusive) return _random.Next(minInclusive, maxExclusive);
            if (minInclusive == maxExclusive) return minInclusive;
            return _random.Next(maxExclusive + 1, minInclusive + 1);
        }

        /// <summary>Includes both ends.</summary>
        public static float Range(float minInclusive, float maxInclusive)
            => minInclusive + (maxInclusive - minInclusive) * value;
    }
}
