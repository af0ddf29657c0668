// Stand-in for the engine: random numbers from one shared generator, seedable for fixed draws.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        /// <summary>Restarts the shared generator from seed, so the draws that follow repeat.</summary>
        public static void InitState(int seed)
        {
            generator = new System.Random(seed);
        }

        /// <summary>
        /// min inclusive, max exclusive; with min above max the result lies in (max, min], e.g.
        /// Range(-1, -3) gives -2 or -1; min when they are equal.
        /// </summary>
        public static int Range(int min, int max)
        {
            if (min < max)
                return generator.Next(min, max);
            if (min > max)
                return max + 1 + generator.Next(min - max);
            return min;
        }

        /// <summary>Both ends included.</summary>
        public static float Range(float min, float max)
        {
            float t = generator.Next(0, (1 << 24) + 1) / (float)(1 << 24);
            return min + (max - min) * t;
        }
    }
}
