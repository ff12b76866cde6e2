// Stand-in for Unity's scene serializer: fills a scene object's unset serialized fields with blank placeholders.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    internal static class SceneSerializer
    {
        /// <summary>A holder deeper than this gets no placeholder objects (keeps reference chains finite).</summary>
        internal const int MaxHolderDepth = 3;
        /// <summary>
        /// Unity warns at a serialization depth limit of ten nested levels; this stub stops filling
        /// at seven.
        /// </summary>
        private const int MaxNesting = 7;

        internal static bool CanAdd(Type t)
        {
            return typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && !t.ContainsGenericParameters;
        }

        /// <summary>Fills the unset serialized fields of a component on a scene object.</summary>
        internal static void Fill(Component c)
        {
            GameObject go = c.gameObject;
            EngineCore.BeginBuild();
            try
            {
                FillObject(c, c.GetType(), go, go.PlaceholderDepth, 0);
            }
            finally
            {
                EngineCore.EndBuild();
            }
        }

        /// <summary>Fills the unset serialized fields of an asset: object references become blank prefab assets.</summary>
        internal static void FillAsset(ScriptableObject asset)
        {
            FillObject(asset, asset.GetType(), null, 0, 0);
        }

        private static void FillObject(object target, Type holderType, GameObject holderGo, int depth, int nesting)
        {
            foreach (FieldInfo f in SerializedFields.Of(target.GetType()))
            {
                object value = f.GetValue(target);
                Type fieldType = f.FieldType;
                if (value != null)
                {
                    if (!(value is Object) && !(value is string) && !fieldType.IsValueType && !(value is IList) && !SerializedFields.IsUnityEvent(fieldType) && nesting < MaxNesting)
                    {
                        FillObject(value, holderType, holderGo, depth, nesting + 1);
                    }
                    continue;
                }
                object blank = null;
                try
                {
                    blank = Blank(fieldType, f.Name, holderType, holderGo, depth, nesting);
                }
                catch (Exception e)
                {
                    Debug.LogError("Serializer: cannot fill " + target.GetType().Name + "." + f.Name + ": " + e.Message);
                }
                if (blank != null)
                {
                    f.SetValue(target, blank);
                }
            }
        }

        private static object Blank(Type fieldType, string fieldName, Type holderType, GameObject holderGo, int depth, int nesting)
        {
            if (fieldType == typeof(string))
            {
                return string.Empty;
            }
            if (fieldType.IsArray)
            {
                return Array.CreateInstance(fieldType.GetElementType(), 0);
            }
            if (SerializedFields.IsList(fieldType))
            {
                return Activator.CreateInstance(fieldType);
            }
            // Unity leaves an unassigned GameObject or component reference null; here it gets a
            // blank placeholder object as a child of the holder, until the holder reaches
            // MaxHolderDepth.
            if (fieldType == typeof(GameObject) || (CanAdd(fieldType) && fieldType != holderType))
            {
                return Placeholder(fieldType, fieldName, holderGo, depth);
            }
            if (typeof(Object).IsAssignableFrom(fieldType))
            {
                return null;
            }
            if (SerializedFields.IsUnityEvent(fieldType))
            {
                return Activator.CreateInstance(fieldType, true);
            }
            if (!fieldType.IsValueType && nesting < MaxNesting && fieldType.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
            {
                object inst = Activator.CreateInstance(fieldType, true);
                FillObject(inst, holderType, holderGo, depth, nesting + 1);
                return inst;
            }
            return null;
        }

        private static object Placeholder(Type fieldType, string fieldName, GameObject holderGo, int depth)
        {
            GameObject go;
            if (holderGo == null)
            {
                // An asset's reference: a blank prefab asset.
                go = new GameObject(fieldName, true, true, 0);
            }
            else
            {
                if (depth >= MaxHolderDepth)
                {
                    return null;
                }
                go = new GameObject(fieldName, holderGo.IsAsset, true, depth + 1);
                go.transform.SetParentRaw(holderGo.transform);
            }
            return Holding(go, fieldType);
        }

        /// <summary>The object itself or its component of type t (added when missing).</summary>
        internal static object Holding(GameObject go, Type t)
        {
            if (t == typeof(GameObject) || t == typeof(Object))
            {
                return go;
            }
            return go.GetComponent(t) ?? go.AddComponent(t);
        }
    }
}
