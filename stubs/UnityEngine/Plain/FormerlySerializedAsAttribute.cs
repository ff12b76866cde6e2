// Stand-in for Unity's FormerlySerializedAs (UnityEngine.Serialization): unused, but Level.cs imports the namespace, and another assembly's namespace is only seen through a type declared in it.
using System;

namespace UnityEngine.Serialization
{
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
    }
}
