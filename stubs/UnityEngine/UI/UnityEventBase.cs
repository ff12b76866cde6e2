// Stand-in for Unity's UnityEventBase (UnityEngine.Events), the base of every UnityEvent: holds the calls that a scene or prefab wires in.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        private List<KeyValuePair<Object, string>> _persistentCalls = new List<KeyValuePair<Object, string>>();

        internal List<KeyValuePair<Object, string>> PersistentCalls
        {
            get { return _persistentCalls ?? (_persistentCalls = new List<KeyValuePair<Object, string>>()); }
        }

        /// <summary>Whether a tap on this event's owner calls that method on target.</summary>
        internal virtual bool Calls(Object target, string methodName)
        {
            return PersistentCalls.Exists(call => call.Key == target && call.Value == methodName);
        }

        /// <summary>The wired calls run first, each a public method without arguments, as in Unity.</summary>
        protected void InvokePersistentCalls()
        {
            foreach (KeyValuePair<Object, string> call in PersistentCalls.ToArray())
            {
                if (call.Key == null)
                {
                    continue;
                }
                try
                {
                    call.Key.GetType().GetMethod(call.Value, BindingFlags.Public | BindingFlags.Instance, null, Type.EmptyTypes, null).Invoke(call.Key, null);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }
}
