// Stand-in for Unity's Component (a part attached to a GameObject).
namespace UnityEngine
{
    public class Component : Object
    {
        private GameObject _gameObject;
        internal bool AwakeCalled;
        internal bool EnableCalled;
        internal bool StartCalled;
        internal bool StartQueued;

        internal void Attach(GameObject go)
        {
            _gameObject = go;
        }

        /// <summary>
        /// A destroyed component still returns its old GameObject and Transform here, while Unity
        /// throws MissingReferenceException when either is read after destruction.
        /// </summary>
        public GameObject gameObject
        {
            get { return _gameObject; }
        }

        public Transform transform
        {
            get { return _gameObject == null ? null : _gameObject.transform; }
        }

        public override string name
        {
            get { return _gameObject == null ? base.name : _gameObject.name; }
            set
            {
                if (_gameObject != null)
                {
                    _gameObject.name = value;
                }
                else
                {
                    base.name = value;
                }
            }
        }

        internal virtual bool IsEnabledForLifecycle
        {
            get { return true; }
        }

        public T GetComponent<T>()
        {
            return _gameObject.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _gameObject.GetComponentInParent<T>();
        }
    }
}
