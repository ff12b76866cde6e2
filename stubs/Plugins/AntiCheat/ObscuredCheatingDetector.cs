// Stand-in for Anti-Cheat Toolkit's ObscuredCheatingDetector (CodeStage.AntiCheat.Detectors): keeps the callback it is given, for a test to raise.
using UnityEngine.Events;

namespace CodeStage.AntiCheat.Detectors
{
    public static class ObscuredCheatingDetector
    {
        /// <summary>The callback of the last StartDetection; a test invokes it to stand for a detected cheat.</summary>
        public static UnityAction DetectionCallback { get; private set; }

        public static void StartDetection(UnityAction callback)
        {
            DetectionCallback = callback;
        }
    }
}
