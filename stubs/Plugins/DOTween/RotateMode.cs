// Stand-in for DOTween's RotateMode enum (DG.Tweening); Fast takes the shortest way round.
namespace DG.Tweening
{
    public enum RotateMode
    {
        Fast
    }
}
