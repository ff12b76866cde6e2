// Stand-in for Unity's GraphicRaycaster (UnityEngine.UI): only its enabled state (from Behaviour) is used.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GraphicRaycaster : UIBehaviour
    {
    }
}
