// Stand-in for Unity's GameObject (engine object model: components, activity, scene membership).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> ComponentList = new List<Component>();
        private bool _activeSelf = true;
        private RectTransform _transform;
        internal int SceneHandle;
        internal bool IsAsset;
        internal bool IsSceneObject;
        internal int PlaceholderDepth;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            SceneHandle = EngineCore.ActiveSceneHandle;
            EngineCore.GameObjects.Add(this);
            // Every object made this way gets a RectTransform, while Unity gives a plain Transform
            // to objects built with new GameObject.
            _transform = (RectTransform)AddComponent(typeof(RectTransform));
            foreach (Type t in components)
            {
                AddComponent(t);
            }
        }

        internal GameObject(string name, bool isAsset, bool isSceneObject, int depth)
        {
            this.name = name;
            IsAsset = isAsset;
            IsSceneObject = isSceneObject;
            PlaceholderDepth = depth;
            SceneHandle = isAsset ? 0 : EngineCore.ActiveSceneHandle;
            if (!isAsset)
            {
                EngineCore.GameObjects.Add(this);
            }
            _transform = (RectTransform)AddComponent(typeof(RectTransform));
        }

        public Transform transform
        {
            get { return _transform; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!_activeSelf || Destroyed)
                {
                    return false;
                }
                Transform p = _transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == _activeSelf || Destroyed)
            {
                return;
            }
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now)
            {
                EngineCore.Activate(this);
            }
            else if (was && !now)
            {
                EngineCore.Deactivate(this);
            }
        }

        internal void SetActiveSilently(bool value)
        {
            _activeSelf = value;
        }

        internal void SetSceneRecursive(int handle)
        {
            SceneHandle = handle;
            foreach (Transform child in _transform.Children)
            {
                child.gameObject.SetSceneRecursive(handle);
            }
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (componentType == typeof(Transform) || componentType == typeof(RectTransform))
            {
                if (_transform != null)
                {
                    return _transform;
                }
                RectTransform rt = new RectTransform();
                rt.Attach(this);
                ComponentList.Add(rt);
                return rt;
            }
            if (componentType.IsAbstract || !typeof(Component).IsAssignableFrom(componentType))
            {
                Debug.LogError("AddComponent: cannot add " + componentType.Name);
                return null;
            }
            Component c = (Component)Activator.CreateInstance(componentType, true);
            c.Attach(this);
            ComponentList.Add(c);
            EngineCore.ComponentAdded(c);
            return c;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            Component found = FindOwn(type);
            // On a scene object, a missing component of a type that SceneSerializer.CanAdd accepts
            // is added here and returned; Unity's GetComponent never adds a component and gives
            // null instead.
            if (found == null && IsSceneObject && SceneSerializer.CanAdd(type))
            {
                found = AddComponent(type);
            }
            return found;
        }

        internal Component FindOwn(Type type)
        {
            foreach (Component c in ComponentList)
            {
                if (!c.Destroyed && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        internal T[] GetComponents<T>()
        {
            List<T> list = new List<T>();
            foreach (Component c in ComponentList)
            {
                if (!c.Destroyed && c is T)
                {
                    list.Add((T)(object)c);
                }
            }
            return list.ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            Component found = FindInChildren(typeof(T), false);
            // As in GetComponent, a scene object may get the missing component added here, which
            // Unity never does.
            if (found == null && IsSceneObject && SceneSerializer.CanAdd(typeof(T)))
            {
                found = AddComponent(typeof(T));
            }
            return (T)(object)found;
        }

        internal Component FindInChildren(Type type, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return null;
            }
            Component own = FindOwn(type);
            if (own != null)
            {
                return own;
            }
            foreach (Transform child in _transform.Children)
            {
                Component c = child.gameObject.FindInChildren(type, includeInactive);
                if (c != null)
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            CollectInChildren(list, includeInactive);
            return list.ToArray();
        }

        private void CollectInChildren<T>(List<T> list, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in _transform.Children)
            {
                child.gameObject.CollectInChildren(list, includeInactive);
            }
        }

        public T GetComponentInParent<T>()
        {
            // Inactive objects up the chain are searched as well, whereas Unity's
            // GetComponentInParent without includeInactive looks only at active objects.
            for (Transform t = _transform; t != null; t = t.parent)
            {
                Component c = t.gameObject.FindOwn(typeof(T));
                if (c != null)
                {
                    return (T)(object)c;
                }
            }
            if (IsSceneObject && SceneSerializer.CanAdd(typeof(T)))
            {
                // The scene had it on an ancestor: place it on the top of the hierarchy.
                return (T)(object)_transform.root.gameObject.AddComponent(typeof(T));
            }
            return default(T);
        }
    }
}
