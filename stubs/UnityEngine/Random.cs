// Stand-in for the Unity engine (UnityEngine): Random (Range(int, int) excludes max, Range(float, float) includes it).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Rng = new System.Random();

        public static int Range(int min, int max)
        {
            if (min == max) return min;
            return min < max ? s_Rng.Next(min, max) : s_Rng.Next(max + 1, min + 1);
        }

        public static float Range(float min, float max) => min + (float)s_Rng.NextDouble() * (max - min);
    }
}
