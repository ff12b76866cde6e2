// Stand-in for DOTween's LoopType enum (DG.Tweening).
namespace DG.Tweening
{
    public enum LoopType
    {
        Restart,
        Yoyo
    }
}
