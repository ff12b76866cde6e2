// Stand-in for Unity's message dispatch: finds and calls Awake, Start, Update... by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> Cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string methodName)
        {
            MethodInfo m;
            if (Cache.TryGetValue((type, methodName), out m))
            {
                return m;
            }
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null)
                {
                    break;
                }
            }
            Cache[(type, methodName)] = m;
            return m;
        }

        internal static bool Has(object target, string methodName)
        {
            return Find(target.GetType(), methodName) != null;
        }

        /// <summary>Calls the method if the object has it; an exception is logged, as Unity does.</summary>
        internal static object Call(object target, string methodName)
        {
            MethodInfo m = Find(target.GetType(), methodName);
            if (m == null)
            {
                return null;
            }
            try
            {
                return m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException ?? e);
            }
            return null;
        }

        internal static void LogException(Exception e)
        {
            // The error goes out through LogError as one line of text, where Unity's
            // Debug.LogException logs the exception object itself.
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        internal static void CallStart(Component c)
        {
            IEnumerator routine = Call(c, "Start") as IEnumerator;
            MonoBehaviour mb = c as MonoBehaviour;
            if (routine != null && mb != null)
            {
                mb.StartCoroutine(routine);
            }
        }
    }
}
