// Stand-in for DOTween's update loop (its DOTweenComponent): one frame hook advances every live tween by Time.deltaTime.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    internal static class TweenRunner
    {
        private static readonly List<Tween> Tweens = new List<Tween>();
        private static bool _hooked;
        private static float _lastTime;

        internal static void Add(Tween tween)
        {
            Watch();
            Tweens.Add(tween);
        }

        /// <summary>Kills the live tweens that match (all when match is null); the number killed.</summary>
        internal static int Kill(Func<Tween, bool> match, bool complete)
        {
            int killed = 0;
            foreach (Tween tween in Tweens.ToArray())
            {
                if (!tween.active || (match != null && !match(tween)))
                {
                    continue;
                }
                killed++;
                if (complete)
                {
                    tween.GotoEnd();
                    Fire(tween);
                }
                tween.active = false;
            }
            Tweens.RemoveAll(t => !t.active);
            return killed;
        }

        /// <summary>
        /// Registers the updater on first use (the engine keeps it across resets). Time running
        /// backwards means the engine was reset: the tweens of the old world are dropped.
        /// </summary>
        private static void Watch()
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineHost.AddFrameHook(Update);
            }
            if (Time.time < _lastTime)
            {
                Tweens.Clear();
            }
            _lastTime = Time.time;
        }

        private static void Update()
        {
            if (Time.time < _lastTime)
            {
                Tweens.Clear();
            }
            _lastTime = Time.time;

            float dt = Time.deltaTime;
            foreach (Tween tween in Tweens.ToArray())
            {
                if (!tween.active)
                {
                    continue;
                }

                // A tween of a destroyed object is killed silently, as DOTween's safe mode does.
                if (tween.target is UnityEngine.Object targetObject && targetObject == null)
                {
                    tween.active = false;
                    continue;
                }

                bool completed;
                try
                {
                    completed = tween.Advance(dt);
                }
                catch (Exception)
                {
                    // A getter or setter that fails (its object is gone) kills the tween silently.
                    tween.active = false;
                    continue;
                }

                if (completed)
                {
                    Fire(tween);
                }
            }
            Tweens.RemoveAll(t => !t.active);
        }

        private static void Fire(Tween tween)
        {
            if (tween.onComplete == null)
            {
                return;
            }
            try
            {
                tween.onComplete();
            }
            catch (Exception e)
            {
                Debug.LogError(e.ToString());
            }
        }
    }
}
