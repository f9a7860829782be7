// Stand-in for the Unity engine: UnityEngine.Random (seedable, as the engine's).
namespace UnityEngine
{
    public static class Random
    {
        private static System.Random s_Random = new System.Random(0);

        public static float value { get { return (float)s_Random.NextDouble(); } }

        public static void InitState(int seed) { s_Random = new System.Random(seed); }

        // Both ends included.
        public static float Range(float min, float max) { return min + (float)s_Random.NextDouble() * (max - min); }

        // The maximum is excluded; an empty range gives min.
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            return s_Random.Next(min, max);
        }
    }
}
