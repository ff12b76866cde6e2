// Stand-in for Unity's Instantiate: copies a hierarchy with its serialized fields, inner references pointed at the copies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class ObjectCloner
    {
        private const int MaxNesting = 10;

        internal static Object Clone(Object original)
        {
            GameObject go = original as GameObject;
            if (go != null)
            {
                Dictionary<object, object> map;
                return CloneHierarchy(go, out map);
            }
            Component c = original as Component;
            if (c != null)
            {
                Dictionary<object, object> map;
                CloneHierarchy(c.gameObject, out map);
                return (Object)map[c];
            }
            Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
            CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
            copy.name = original.name + "(Clone)";
            return copy;
        }

        private static GameObject CloneHierarchy(GameObject src, out Dictionary<object, object> map)
        {
            map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            EngineCore.BeginBuild();
            try
            {
                GameObject root = CopyObject(src, null, map, sources);
                root.name = src.name + "(Clone)";
                foreach (Component source in sources)
                {
                    CopyFields(source, map[source], map);
                }
                foreach (Component source in sources)
                {
                    Component copy = (Component)map[source];
                    if (copy.gameObject.IsSceneObject)
                    {
                        SceneSerializer.Fill(copy);
                    }
                }
                return root;
            }
            finally
            {
                EngineCore.EndBuild();
            }
        }

        private static GameObject CopyObject(GameObject src, GameObject parent, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject go = new GameObject(src.name, false, src.IsSceneObject, src.PlaceholderDepth);
            go.SetActiveSilently(src.activeSelf);
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyFrom(src.transform);
            if (parent != null)
            {
                go.transform.SetParentRaw(parent.transform);
            }
            foreach (Component c in src.ComponentList.ToArray())
            {
                if (c.Destroyed || c is Transform)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.Attach(go);
                go.ComponentList.Add(copy);
                Behaviour b = c as Behaviour;
                if (b != null)
                {
                    ((Behaviour)copy).enabled = b.enabled;
                }
                EngineCore.ComponentRegisteredForClone(copy);
                map[c] = copy;
                sources.Add(c);
            }
            foreach (Transform child in src.transform.Children.ToArray())
            {
                CopyObject(child.gameObject, go, map, sources);
            }
            return go;
        }

        private static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in SerializedFields.ForCopy(src.GetType()))
            {
                if (SerializedFields.IsUnityEvent(f.FieldType))
                {
                    CopyPersistentCalls((UnityEventBase)f.GetValue(src), f, dst, map);
                    continue;
                }
                f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
            }
        }

        /// <summary>The copy's event gets the wired calls, their targets in the copied hierarchy pointed at the copies; runtime listeners stay behind.</summary>
        private static void CopyPersistentCalls(UnityEventBase from, FieldInfo f, object dst, Dictionary<object, object> map)
        {
            if (from == null || from.PersistentCalls.Count == 0)
            {
                return;
            }
            UnityEventBase to = (UnityEventBase)f.GetValue(dst) ?? (UnityEventBase)Activator.CreateInstance(f.FieldType, true);
            foreach (KeyValuePair<Object, string> call in from.PersistentCalls)
            {
                to.PersistentCalls.Add(new KeyValuePair<Object, string>((Object)CopyValue(call.Key, map, 0), call.Value));
            }
            f.SetValue(dst, to);
        }

        private static object CopyValue(object v, Dictionary<object, object> map, int nesting)
        {
            // A null field stays null in the copy, where Unity's serializer would give a field of
            // a serializable class type a new empty instance.
            if (v == null || v is string)
            {
                return v;
            }
            Object o = v as Object;
            if (o != null)
            {
                if (o.Destroyed)
                {
                    return null;
                }
                object mapped;
                return map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            // A struct is returned as one value, so an array or list inside it is shared with the
            // original, whereas Unity's serializer copies those too.
            if (t.IsValueType)
            {
                return v;
            }
            Array a = v as Array;
            if (a != null)
            {
                Array arrayCopy = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    arrayCopy.SetValue(CopyValue(a.GetValue(i), map, nesting + 1), i);
                }
                return arrayCopy;
            }
            IList list = v as IList;
            if (list != null)
            {
                IList listCopy = (IList)Activator.CreateInstance(t);
                foreach (object item in list)
                {
                    listCopy.Add(CopyValue(item, map, nesting + 1));
                }
                return listCopy;
            }
            // An event reached through an array, list or nested object comes out as a fresh empty
            // event without its wired calls, where Unity would copy those persistent calls.
            if (SerializedFields.IsUnityEvent(t))
            {
                return Activator.CreateInstance(t, true);
            }
            if (nesting >= MaxNesting)
            {
                return null;
            }
            object copy = Activator.CreateInstance(t, true);
            foreach (FieldInfo f in SerializedFields.ForCopy(t))
            {
                f.SetValue(copy, CopyValue(f.GetValue(v), map, nesting + 1));
            }
            return copy;
        }
    }
}
