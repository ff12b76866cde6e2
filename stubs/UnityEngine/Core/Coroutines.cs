// Stand-in for Unity's coroutine scheduler (null, WaitForSeconds, nested IEnumerator, Coroutine, WWW, AsyncOperation) and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        private sealed class InvokeEntry
        {
            internal MonoBehaviour Owner;
            internal string Method;
            internal float Due;
        }

        private static readonly List<Coroutine> Running = new List<Coroutine>();
        private static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            Running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(MonoBehaviour owner, Coroutine co)
        {
            if (co != null && co.Owner == owner)
            {
                Finish(co);
            }
        }

        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (Coroutine co in Running.ToArray())
            {
                if (ReferenceEquals(co.Owner, owner))
                {
                    Finish(co);
                }
            }
        }

        internal static void Forget(Component c)
        {
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                StopAll(mb);
                Invokes.RemoveAll(i => ReferenceEquals(i.Owner, mb));
            }
        }

        internal static void Clear()
        {
            foreach (Coroutine co in Running)
            {
                co.Done = true;
            }
            Running.Clear();
            Invokes.Clear();
        }

        private static void Finish(Coroutine co)
        {
            co.Done = true;
            co.Stack.Clear();
            Running.Remove(co);
        }

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            Invokes.Add(new InvokeEntry { Owner = owner, Method = method, Due = Time.time + delay });
        }

        internal static void CancelInvoke(MonoBehaviour owner, string method)
        {
            Invokes.RemoveAll(i => ReferenceEquals(i.Owner, owner) && (method == null || i.Method == method));
        }

        internal static void RunFrame()
        {
            foreach (Coroutine co in Running.ToArray())
            {
                if (co.Done || co.StartFrame == EngineCore.FrameCount)
                {
                    continue;
                }
                if (co.Owner.Destroyed)
                {
                    Finish(co);
                    continue;
                }
                if (IsWaiting(co))
                {
                    continue;
                }
                Advance(co);
            }
            foreach (InvokeEntry entry in Invokes.ToArray())
            {
                if (entry.Due <= Time.time && Invokes.Contains(entry))
                {
                    Invokes.Remove(entry);
                    if (!entry.Owner.Destroyed)
                    {
                        Lifecycle.Call(entry.Owner, entry.Method);
                    }
                }
            }
        }

        private static bool IsWaiting(Coroutine co)
        {
            object waiting = co.Waiting;
            if (waiting == null)
            {
                return false;
            }
            WaitForSeconds wfs = waiting as WaitForSeconds;
            if (wfs != null)
            {
                return Time.time < co.WaitUntilTime;
            }
            Coroutine other = waiting as Coroutine;
            if (other != null)
            {
                return !other.Done;
            }
            AsyncOperation op = waiting as AsyncOperation;
            if (op != null)
            {
                return !op.isDone;
            }
            WWW www = waiting as WWW;
            if (www != null)
            {
                // The frame waits for the request to end (bounded by the client's timeout),
                // so a request takes one frame of simulated time.
                www.WaitForCompletion();
                return !www.isDone;
            }
            // Any other yielded object, such as WaitForEndOfFrame or WaitForFixedUpdate, resumes
            // on the next frame here, while Unity resumes those at the end of the current frame or
            // after the next physics step.
            return false;
        }

        /// <summary>Runs the coroutine until its next yield that waits.</summary>
        private static void Advance(Coroutine co)
        {
            co.Waiting = null;
            while (!co.Done && co.Stack.Count > 0)
            {
                IEnumerator top = co.Stack[co.Stack.Count - 1];
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Lifecycle.LogException(e);
                    Finish(co);
                    return;
                }
                if (co.Done)
                {
                    return;
                }
                if (!more)
                {
                    co.Stack.RemoveAt(co.Stack.Count - 1);
                    continue;
                }
                object yielded = top.Current;
                IEnumerator nested = yielded as IEnumerator;
                if (nested != null)
                {
                    co.Stack.Add(nested);
                    continue;
                }
                co.Waiting = yielded;
                co.StartFrame = EngineCore.FrameCount;
                WaitForSeconds wfs = yielded as WaitForSeconds;
                if (wfs != null)
                {
                    co.WaitUntilTime = Time.time + wfs.Seconds;
                }
                return;
            }
            if (!co.Done)
            {
                Finish(co);
            }
        }
    }
}
