// Stand-in for Unity's CanvasGroup (UnityEngine): a plain state holder.
namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public bool interactable { get; set; } = true;
    }
}
