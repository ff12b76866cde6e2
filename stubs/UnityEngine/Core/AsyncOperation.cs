// Stand-in for Unity's AsyncOperation (a scene load or unload done on a later frame).
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        private bool _isDone;

        public bool isDone
        {
            get { return _isDone; }
        }

        internal void Complete()
        {
            _isDone = true;
        }
    }
}
