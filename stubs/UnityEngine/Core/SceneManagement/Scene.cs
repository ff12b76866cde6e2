// Stand-in for Unity's Scene (a handle on a loaded scene).
namespace UnityEngine.SceneManagement
{
    /// <summary>
    /// Only name and isLoaded here; Unity's Scene also has path, buildIndex and IsValid.
    /// </summary>
    public struct Scene
    {
        private readonly int _handle;
        private readonly string _name;
        private readonly bool _isLoaded;

        internal Scene(int handle, string name, bool isLoaded)
        {
            _handle = handle;
            _name = name;
            _isLoaded = isLoaded;
        }

        public string name
        {
            get { return _name; }
        }

        public bool isLoaded
        {
            get { return _handle != 0 && EngineCore.SceneFromHandle(_handle)._isLoaded; }
        }

        public override bool Equals(object other)
        {
            return other is Scene && ((Scene)other)._handle == _handle;
        }

        public override int GetHashCode()
        {
            return _handle;
        }
    }
}
