// Stand-in for Unity's LayoutGroup (UnityEngine.UI): the layout groups here arrange nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
    }
}
