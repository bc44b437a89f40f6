// Stand-in for the Unity engine (UnityEngine.Random).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random Generator = new System.Random();

        /// <summary>
        /// Never returns maxInclusive itself, unlike Unity's float Range, which can.
        /// </summary>
        public static float Range(float minInclusive, float maxInclusive)
        {
            lock (Generator)
                return minInclusive + (float)Generator.NextDouble() * (maxInclusive - minInclusive);
        }

        public static int Range(int minInclusive, int maxExclusive)
        {
            lock (Generator)
                return maxExclusive <= minInclusive ? minInclusive : Generator.Next(minInclusive, maxExclusive);
        }
    }
}
