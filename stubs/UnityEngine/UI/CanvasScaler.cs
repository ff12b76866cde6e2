// Stand-in for Unity's CanvasScaler (UnityEngine.UI): holds its mode, scales nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ScaleWithScreenSize
        }

        public ScaleMode uiScaleMode { get; set; }
    }
}
