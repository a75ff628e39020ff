// Stand-in for UnityEngine.Random (Unity engine): random numbers.
namespace UnityEngine
{
    public static class Random
    {
        static System.Random s_random = new System.Random();

        /// <summary>A float in [min, max] (both ends included).</summary>
        public static float Range(float min, float max) { return min + (float)s_random.NextDouble() * (max - min); }
        /// <summary>An int in [min, max) (max excluded); min when max &lt;= min.</summary>
        public static int Range(int min, int max) { return max <= min ? min : s_random.Next(min, max); }
        /// <summary>A float in [0, 1].</summary>
        public static float value { get { return (float)s_random.NextDouble(); } }
        public static int seed { set { s_random = new System.Random(value); } }
    }
}
