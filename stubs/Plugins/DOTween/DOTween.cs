// Stand-in for DOTween's static DOTween class (DG.Tweening): generic tweens and KillAll.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Start(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Vector2, Vector2, VectorOptions> To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Start(new TweenerCore<Vector2, Vector2, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Start(new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        /// <summary>Tweens only the alpha of a colour; its r, g and b stay those it had when the tween began.</summary>
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Start(new TweenerCore<Color, Color, ColorOptions>(getter, setter, new Color(0f, 0f, 0f, endValue), duration,
                (a, b, t) => new Color(a.r, a.g, a.b, a.a + (b.a - a.a) * t)));
        }

        /// <summary>Kills every live tween; with complete, each first jumps to its end and calls OnComplete.</summary>
        public static int KillAll(bool complete = false)
        {
            return TweenRunner.Kill(null, complete);
        }

        internal static T Start<T>(T tween) where T : Tween
        {
            TweenRunner.Add(tween);
            return tween;
        }
    }
}
