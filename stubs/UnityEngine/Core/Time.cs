// Stand-in for Unity's Time (simulated frames of 1/60 s, scaled by timeScale).
namespace UnityEngine
{
    public static class Time
    {
        internal const float FrameSeconds = 1f / 60f;
        private static double _time;
        private static float _timeScale = 1f;

        public static float deltaTime
        {
            // deltaTime is always a fixed 1/60 s times timeScale here, whereas Unity measures each
            // frame.
            get { return FrameSeconds * _timeScale; }
        }

        public static float time
        {
            get { return (float)_time; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = value < 0f ? 0f : value; }
        }

        internal static void Advance()
        {
            _time += (double)FrameSeconds * _timeScale;
        }

        internal static void Reset()
        {
            _time = 0;
            _timeScale = 1f;
        }
    }
}
