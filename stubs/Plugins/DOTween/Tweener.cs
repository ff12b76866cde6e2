// Stand-in for DOTween's Tweener (DG.Tweening): a tween of one value from a start to an end.
namespace DG.Tweening
{
    public abstract class Tweener : Tween
    {
        /// <summary>Swaps start and end: the target jumps to the given value now and tweens back to its current one.</summary>
        internal abstract void MakeFrom();
    }
}
