// Stand-in for DOTween's TweenerCore<T1,T2,TPlugOptions> (DG.Tweening.Core): a value read by a getter and written by a setter.
using System;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Reads its start value in Startup unless From swapped the ends, and interpolates through the
    /// function passed in; TPlugOptions goes unused here.
    /// </summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        private readonly DOGetter<T1> _getter;
        private readonly DOSetter<T1> _setter;
        private readonly Func<T1, T1, float, T1> _interpolate;
        private T1 _startValue;
        private T1 _endValue;
        private bool _isFrom;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T1 endValue, float duration, Func<T1, T1, float, T1> interpolate)
        {
            _getter = getter;
            _setter = setter;
            _endValue = endValue;
            _interpolate = interpolate;
            this.duration = duration;
        }

        internal override void Startup()
        {
            if (!_isFrom)
            {
                _startValue = _getter();
            }
        }

        internal override void Apply(float position)
        {
            _setter(_interpolate(_startValue, _endValue, position));
        }

        internal override void MakeFrom()
        {
            if (_isFrom)
            {
                return;
            }
            _isFrom = true;
            T1 current = _getter();
            _startValue = _endValue;
            _endValue = current;
            _setter(_startValue);
        }
    }
}
