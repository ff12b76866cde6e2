// Stand-in for Unity's Coroutine (handle of a running coroutine).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour Owner;
        internal readonly List<IEnumerator> Stack = new List<IEnumerator>();
        internal object Waiting;
        internal float WaitUntilTime;
        internal int StartFrame;
        internal bool Done;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Owner = owner;
            Stack.Add(routine);
            StartFrame = EngineCore.FrameCount;
        }
    }
}
