// Stand-in for Unity's Object (base of every engine object: name, Instantiate, Destroy, null-when-destroyed).
using System;

namespace UnityEngine
{
    public class Object
    {
        private static int _nextId;
        private readonly int _id = ++_nextId;
        private string _name;
        internal bool Destroyed;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public override string ToString()
        {
            return (name ?? string.Empty) + " (" + GetType().FullName + ")";
        }

        public override bool Equals(object other)
        {
            Object o = other as Object;
            if (o == null && other != null)
            {
                return false;
            }
            return this == o;
        }

        public override int GetHashCode()
        {
            return _id;
        }

        private static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.Destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aIsNull = IsNull(a);
            bool bIsNull = IsNull(b);
            if (aIsNull || bIsNull)
            {
                return aIsNull && bIsNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        public static Object Instantiate(Object original)
        {
            if (IsNull(original))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            return ObjectCloner.Clone(original);
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj))
            {
                return;
            }
            EngineCore.MarkForDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component)
            {
                go = ((Component)target).gameObject;
            }
            if (go == null)
            {
                return;
            }
            if (go.transform.parent != null)
            {
                Debug.Log("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
                return;
            }
            go.SetSceneRecursive(EngineCore.DontDestroyScene);
        }

        public static Object FindObjectOfType(Type type)
        {
            // Only components are searched, so asking for GameObject or any other non-component
            // type gives null here, unlike Unity.
            foreach (Component c in EngineCore.Components)
            {
                if (!c.Destroyed && type.IsInstanceOfType(c) && !c.gameObject.IsAsset && c.gameObject.activeInHierarchy)
                {
                    return c;
                }
            }
            return null;
        }
    }
}
