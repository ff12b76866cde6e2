// Stand-in for DOTween's EaseManager (DG.Tweening.Core.Easing): every ease is linear here.
namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        /// <summary>The eased position (0..1) of a tween at elapsed/duration: linear for every Ease.</summary>
        public static float Evaluate(Ease easeType, float time, float duration)
        {
            if (duration <= 0f)
            {
                return 1f;
            }

            return time / duration;
        }
    }
}
