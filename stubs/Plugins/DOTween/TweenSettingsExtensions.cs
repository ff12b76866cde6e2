// Stand-in for DOTween's TweenSettingsExtensions (DG.Tweening): SetDelay, SetEase, SetLoops, OnComplete, From.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null && t.active)
            {
                t.delay = delay;
            }
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null && t.active)
            {
                t.easeType = ease;
            }
            return t;
        }

        /// <summary>loops -1 repeats for ever; Yoyo plays every other loop backwards.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null && t.active)
            {
                t.loops = loops == 0 ? 1 : loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null && t.active)
            {
                t.onComplete = action;
            }
            return t;
        }

        /// <summary>The target jumps to the given end value at once and tweens back to where it was.</summary>
        public static T From<T>(this T t) where T : Tweener
        {
            if (t != null && t.active)
            {
                t.MakeFrom();
            }
            return t;
        }
    }
}
