// Stand-in for Unity's Input (only keys the host delivers; no touch).
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        private static readonly HashSet<KeyCode> Pending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> ThisFrame = new HashSet<KeyCode>();

        /// <summary>
        /// This is only a stored flag here; in Unity it turns multi-touch on or off.
        /// </summary>
        public static bool multiTouchEnabled { get; set; } = true;

        public static bool GetKeyUp(KeyCode key)
        {
            return ThisFrame.Contains(key);
        }

        internal static void Press(KeyCode key)
        {
            Pending.Add(key);
        }

        internal static void BeginFrame()
        {
            ThisFrame.Clear();
            ThisFrame.UnionWith(Pending);
            Pending.Clear();
        }

        internal static void Reset()
        {
            Pending.Clear();
            ThisFrame.Clear();
        }
    }
}
