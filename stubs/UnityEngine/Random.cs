// Stand-in for the Unity engine (UnityEngine): Random, seedable random numbers through System.Random.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_Random = new System.Random();

        public static void InitState(int seed)
        {
            s_Random = new System.Random(seed);
        }

        // min inclusive, max exclusive.
        public static int Range(int min, int max)
        {
            if (min == max)
            {
                return min;
            }
            return min < max ? s_Random.Next(min, max) : s_Random.Next(max + 1, min + 1);
        }

        // min and max inclusive.
        public static float Range(float min, float max)
        {
            float v = (float)(min + (max - min) * s_Random.NextDouble() * (1.0 + 1e-7));
            return min <= max ? System.Math.Clamp(v, min, max) : System.Math.Clamp(v, max, min);
        }
    }
}
