// Stand-in for DOTween's Tween (DG.Tweening): delay, duration, ease, loops and completion over simulated time.
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal Ease easeType = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal TweenCallback onComplete;
        internal bool active = true;

        private float _delayElapsed;
        private float _elapsed;
        private bool _started;

        /// <summary>Reads the start value when the tween begins (after its delay).</summary>
        internal abstract void Startup();

        /// <summary>Sets the target to the value at position (0 = start, 1 = end).</summary>
        internal abstract void Apply(float position);

        /// <summary>Advances by dt seconds; true when this step completed the tween.</summary>
        internal bool Advance(float dt)
        {
            if (_delayElapsed < delay)
            {
                _delayElapsed += dt;
                if (_delayElapsed < delay)
                {
                    return false;
                }
                dt = _delayElapsed - delay;
            }

            if (!_started)
            {
                _started = true;
                Startup();
            }

            _elapsed += dt;
            if (duration <= 0f || (loops >= 0 && _elapsed >= duration * loops))
            {
                GotoEnd();
                return true;
            }

            int loop = (int)(_elapsed / duration);
            Apply(Position(loop, _elapsed - loop * duration));
            return false;
        }

        /// <summary>Jumps to where the last loop ends and marks the tween done.</summary>
        internal void GotoEnd()
        {
            if (!_started)
            {
                _started = true;
                Startup();
            }
            Apply(Position(loops > 0 ? loops - 1 : 0, duration));
            active = false;
        }

        private float Position(int loop, float time)
        {
            float position = EaseManager.Evaluate(easeType, time, duration);
            return loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - position : position;
        }
    }
}
