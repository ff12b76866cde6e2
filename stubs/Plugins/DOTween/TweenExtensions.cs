// Stand-in for DOTween's TweenExtensions (DG.Tweening): Kill and IsPlaying on a tween.
namespace DG.Tweening
{
    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is; OnComplete is not called.</summary>
        public static void Kill(this Tween t)
        {
            if (t != null)
            {
                t.active = false;
            }
        }

        /// <summary>True from creation (its delay included) until it completes or is killed.</summary>
        public static bool IsPlaying(this Tween t)
        {
            return t != null && t.active;
        }
    }
}
