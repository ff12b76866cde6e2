// Stand-in for Unity's Behaviour (a component that can be enabled and disabled).
namespace UnityEngine
{
    public class Behaviour : Component
    {
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value)
                {
                    return;
                }
                _enabled = value;
                EngineCore.EnabledChanged(this);
            }
        }

        internal override bool IsEnabledForLifecycle
        {
            get { return _enabled; }
        }
    }
}
