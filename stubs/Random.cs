// Stand-in for the Unity engine: the random numbers, repeatable after InitState.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random generator = new System.Random();

        public static void InitState(int seed) { generator = new System.Random(seed); }

        /// <summary>An int from min up to, but not including, max; min when they are equal.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min) return min;
            return generator.Next(min, max);
        }

        /// <summary>A float from min to max, both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (float)(generator.Next(0, 16777217) / 16777216.0) * (max - min);
        }
    }
}
