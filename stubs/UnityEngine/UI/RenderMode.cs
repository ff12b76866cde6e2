// Stand-in for Unity's RenderMode (UnityEngine), how a Canvas is drawn.
namespace UnityEngine
{
    public enum RenderMode
    {
        ScreenSpaceOverlay
    }
}
