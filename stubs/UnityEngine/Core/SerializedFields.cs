// Stand-in for Unity's serialization rules: which fields of a type are serialized.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    internal static class SerializedFields
    {
        private static readonly Dictionary<Type, FieldInfo[]> UnityRule = new Dictionary<Type, FieldInfo[]>();
        private static readonly Dictionary<Type, FieldInfo[]> CopyRule = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Public or [SerializeField], not static, not [NonSerialized], of a serializable type; bases included.</summary>
        internal static FieldInfo[] Of(Type type)
        {
            return Get(type, UnityRule, false);
        }

        /// <summary>As Of, plus the private state of the engine's own stand-in components (their hidden serialized data).</summary>
        internal static FieldInfo[] ForCopy(Type type)
        {
            return Get(type, CopyRule, true);
        }

        private static FieldInfo[] Get(Type type, Dictionary<Type, FieldInfo[]> cache, bool engineState)
        {
            FieldInfo[] result;
            if (cache.TryGetValue(type, out result))
            {
                return result;
            }
            List<FieldInfo> list = new List<FieldInfo>();
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && !IsCoreBase(t); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute), false) || !IsSerializableType(f.FieldType))
                    {
                        continue;
                    }
                    bool unityRule = (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsInitOnly;
                    bool engine = engineState && t.Assembly == typeof(Object).Assembly;
                    if (unityRule || engine)
                    {
                        list.Add(f);
                    }
                }
            }
            result = list.ToArray();
            cache[type] = result;
            return result;
        }

        private static bool IsCoreBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour)
                || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(ValueType);
        }

        internal static bool IsUnityEvent(Type t)
        {
            for (Type baseType = t; baseType != null; baseType = baseType.BaseType)
            {
                if (baseType.FullName == "UnityEngine.Events.UnityEventBase")
                {
                    return true;
                }
            }
            return false;
        }

        internal static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                return true;
            }
            if (t.IsArray)
            {
                Type element = t.GetElementType();
                return t.GetArrayRank() == 1 && !element.IsArray && !IsList(element) && IsSerializableType(element);
            }
            if (IsList(t))
            {
                Type element = t.GetGenericArguments()[0];
                return !element.IsArray && !IsList(element) && IsSerializableType(element);
            }
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef)
            {
                return false;
            }
            string ns = t.Namespace ?? string.Empty;
            if (ns == "System" || ns.StartsWith("System.", StringComparison.Ordinal))
            {
                return false;
            }
            // Any non-generic struct outside System counts here; Unity serializes a custom struct
            // only when it is marked [Serializable], apart from its own built-in ones such as
            // Vector3.
            if (t.IsValueType)
            {
                return !t.IsGenericType;
            }
            // Interface and abstract fields are skipped even when marked [SerializeReference],
            // which Unity does serialize.
            if (t.IsInterface || t.IsAbstract || t.ContainsGenericParameters)
            {
                return false;
            }
            if (t.IsDefined(typeof(CompilerGeneratedAttribute), false))
            {
                return false;
            }
            return t.IsDefined(typeof(SerializableAttribute), false) || IsUnityEvent(t);
        }
    }
}
