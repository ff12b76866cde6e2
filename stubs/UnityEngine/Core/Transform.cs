// Stand-in for Unity's Transform (hierarchy, position, scale, rotation; no physics).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        private Transform _parent;
        internal readonly List<Transform> Children = new List<Transform>();
        private Vector3 _localPosition = Vector3.zero;
        private Vector3 _localScale = Vector3.one;
        private Quaternion _rotation = Quaternion.identity;

        internal Transform()
        {
        }

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        internal Transform root
        {
            get
            {
                Transform t = this;
                while (t._parent != null)
                {
                    t = t._parent;
                }
                return t;
            }
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(Children).GetEnumerator();
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, _parent))
            {
                return;
            }
            GameObject go = gameObject;
            bool was = go.activeInHierarchy;
            Vector3 world = position;
            if (_parent != null)
            {
                _parent.Children.Remove(this);
            }
            _parent = parent;
            if (parent != null)
            {
                parent.Children.Add(this);
                go.SetSceneRecursive(parent.gameObject.SceneHandle);
            }
            // Only the world position is kept here, so localScale is left unchanged; Unity's
            // worldPositionStays also keeps the world scale and rotation.
            if (worldPositionStays)
            {
                position = world;
            }
            bool now = go.activeInHierarchy;
            if (!was && now)
            {
                EngineCore.Activate(go);
            }
            else if (was && !now)
            {
                EngineCore.Deactivate(go);
            }
        }

        /// <summary>Links under parent without lifecycle calls (objects still being built).</summary>
        internal void SetParentRaw(Transform parent)
        {
            DetachQuietly();
            _parent = parent;
            parent.Children.Add(this);
            gameObject.SetSceneRecursive(parent.gameObject.SceneHandle);
        }

        internal void DetachQuietly()
        {
            if (_parent != null)
            {
                _parent.Children.Remove(this);
                _parent = null;
            }
        }

        public void SetAsLastSibling()
        {
            // A root object is left where it is here, whereas Unity moves it among the scene's
            // root objects.
            if (_parent != null)
            {
                _parent.Children.Remove(this);
                _parent.Children.Add(this);
            }
        }

        public void SetAsFirstSibling()
        {
            if (_parent != null)
            {
                _parent.Children.Remove(this);
                _parent.Children.Insert(0, this);
            }
        }

        public Vector3 localPosition
        {
            get { return _localPosition; }
            set { _localPosition = value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
            set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
        }

        public Vector3 localScale
        {
            get { return _localScale; }
            set { _localScale = value; }
        }

        internal Vector3 lossyScale
        {
            get
            {
                Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale;
                return new Vector3(s.x * _localScale.x, s.y * _localScale.y, s.z * _localScale.z);
            }
        }

        // Rotation is kept per object and not composed through the hierarchy (enough for a UI).
        public Quaternion rotation
        {
            get { return _rotation; }
            set { _rotation = value; }
        }

        public Vector3 eulerAngles
        {
            get { return _rotation.eulerAngles; }
            set { _rotation = Quaternion.Euler(value); }
        }

        /// <summary>
        /// Only offset and scale are applied here, with rotation ignored, unlike Unity's
        /// TransformPoint and InverseTransformPoint.
        /// </summary>
        internal Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector3 p = position;
            return new Vector3(p.x + local.x * s.x, p.y + local.y * s.y, p.z + local.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 p = position;
            return new Vector3(Div(world.x - p.x, s.x), Div(world.y - p.y, s.y), Div(world.z - p.z, s.z));
        }

        private static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        internal virtual void CopyFrom(Transform other)
        {
            _localPosition = other._localPosition;
            _localScale = other._localScale;
            _rotation = other._rotation;
        }
    }
}
