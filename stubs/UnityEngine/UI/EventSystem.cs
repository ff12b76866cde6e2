// Stand-in for Unity's EventSystem (UnityEngine.EventSystems): only the current-system handle.
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
    }
}
