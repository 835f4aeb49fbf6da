// Stand-in for Unity's Random: backed by System.Random; InitState(seed) makes runs repeatable.
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random rng = new System.Random();

        public static void InitState(int seed) { rng = new System.Random(seed); }

        // max is exclusive; when min > max the bounds swap roles (the result is never the max argument).
        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? rng.Next(min, max) : rng.Next(max + 1, min + 1);
        }

        // Both bounds inclusive (up to float rounding); swapped when min > max.
        public static float Range(float min, float max) => min + (max - min) * (float)rng.NextDouble();
    }
}
