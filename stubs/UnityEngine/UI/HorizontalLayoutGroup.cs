// Stand-in for Unity's HorizontalLayoutGroup (UnityEngine.UI).
namespace UnityEngine.UI
{
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }
}
