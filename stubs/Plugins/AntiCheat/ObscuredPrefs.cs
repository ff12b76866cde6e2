// Stand-in for Anti-Cheat Toolkit's ObscuredPrefs (CodeStage.AntiCheat.ObscuredTypes): only the alteration callback, which a test may invoke.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public static class ObscuredPrefs
    {
        /// <summary>Called when saved prefs were altered; nothing here raises it but a test calling it.</summary>
        public static Action onAlterationDetected;
    }
}
