// Stand-in for Unity's Random (UnityEngine.Random, the engine's random numbers).
namespace UnityEngine
{
    public static class Random
    {
        private static readonly System.Random _random = new System.Random();
        private static readonly object _lock = new object();

        /// <summary>A float in [0, 1], both ends included.</summary>
        public static float value
        {
            get { return Next(); }
        }

        /// <summary>Int range: min included, max excluded; returns min when the range is empty.</summary>
        public static int Range(int min, int max)
        {
            if (max <= min)
            {
                return min;
            }
            lock (_lock)
            {
                return _random.Next(min, max);
            }
        }

        /// <summary>Float range: both ends included.</summary>
        public static float Range(float min, float max)
        {
            return min + (max - min) * Next();
        }

        private static float Next()
        {
            lock (_lock)
            {
                // Dividing by int.MaxValue - 1 lets 1 itself come out, as Unity's float range does.
                return _random.Next(int.MaxValue) / (float)(int.MaxValue - 1);
            }
        }
    }
}
