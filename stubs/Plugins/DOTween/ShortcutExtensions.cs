// Stand-in for DOTween's ShortcutExtensions (DG.Tweening): the Transform tweens the scripts use, and DOKill.
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Axis(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration, false);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// Shakes the scale about where it was by punch, vibrato half-swings fading to nothing
        /// (swings the other way are scaled by elasticity), and ends exactly where it began.
        /// </summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Target(target, new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.localScale, v => target.localScale = v, punch, duration,
                (start, p, t) =>
                {
                    if (t >= 1f)
                    {
                        return start;
                    }
                    float swing = (float)Math.Sin(t * Math.Max(1, vibrato) * Math.PI);
                    if (swing < 0f)
                    {
                        swing *= elasticity;
                    }
                    return start + p * (swing * (1f - t));
                }));
        }

        /// <summary>Turns the Euler angles to endValue, each axis the shortest way round (RotateMode.Fast).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Target(target, new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (a, b, t) => new Vector3(a.x + Turn(a.x, b.x) * t, a.y + Turn(a.y, b.y) * t, a.z + Turn(a.z, b.z) * t)));
        }

        /// <summary>Kills the tweens whose target is this component, without OnComplete; the number killed.</summary>
        public static int DOKill(this Component target)
        {
            // DOTween's DOKill takes an optional complete flag. This stub has no such parameter,
            // so the tweens it kills are never completed and their OnComplete is not called.
            return TweenRunner.Kill(t => ReferenceEquals(t.target, target), false);
        }

        private static Tweener Vector(Transform target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping)
        {
            return Target(target, new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, endValue, duration,
                (a, b, t) =>
                {
                    Vector3 v = a + (b - a) * t;
                    return snapping ? new Vector3(Snap(v.x), Snap(v.y), Snap(v.z)) : v;
                }));
        }

        private static Tweener Axis(Transform target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping)
        {
            return Target(target, new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, duration,
                (a, b, t) => snapping ? Snap(a + (b - a) * t) : a + (b - a) * t));
        }

        private static Tweener Target(Transform target, Tweener tween)
        {
            tween.target = target;
            return DOTween.Start(tween);
        }

        private static float Snap(float value)
        {
            return (float)Math.Round(value);
        }

        /// <summary>The signed turn from a to b in degrees, between -180 and 180.</summary>
        private static float Turn(float a, float b)
        {
            float d = (b - a) % 360f;
            if (d > 180f)
            {
                d -= 360f;
            }
            else if (d < -180f)
            {
                d += 360f;
            }
            return d;
        }
    }
}
