// Stand-in for Unity's Canvas (UnityEngine): a plain state holder, nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode { get; set; }

        public int sortingOrder { get; set; }

        public float scaleFactor { get; set; } = 1f;

        public Camera worldCamera { get; set; }

        public static void ForceUpdateCanvases()
        {
        }
    }
}
