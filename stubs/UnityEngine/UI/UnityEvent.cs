// Stand-in for Unity's UnityEvent (UnityEngine.Events): the wired calls, then the runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        [NonSerialized]
        private List<UnityAction> _listeners = new List<UnityAction>();

        private List<UnityAction> Listeners
        {
            get { return _listeners ?? (_listeners = new List<UnityAction>()); }
        }

        public void AddListener(UnityAction call)
        {
            Listeners.Add(call);
        }

        public void RemoveAllListeners()
        {
            Listeners.Clear();
        }

        internal override bool Calls(Object target, string methodName)
        {
            return base.Calls(target, methodName) || Listeners.Exists(call => call.Target == (object)target && call.Method.Name == methodName);
        }

        /// Calls the listeners in the order they were added; listeners added or removed during
        /// the call take effect from the next Invoke, as in Unity.
        public void Invoke()
        {
            InvokePersistentCalls();
            UnityAction[] calls = Listeners.ToArray();
            foreach (UnityAction call in calls)
            {
                call();
            }
        }
    }
}
