// Stand-in for Unity's UnityEventBase (UnityEngine.Events), the base of every UnityEvent.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
    }
}
