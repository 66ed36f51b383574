// Stands in for DOTween (DG.Tweening): the tweens, sequences, settings and shortcuts the game uses,
// advanced on the stand-in engine's frames (UnityEngine.Engine.FrameTick, Time.deltaTime).
// Each running top-level tween is its own FrameTick handler, so clearing FrameTick drops every tween.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// Only six of DOTween's eases exist in this stub, under the same numbers DOTween gives
        /// them; the in-out curves and the rest are absent.
        /// </summary>
        Linear = 1, InSine = 2, OutSine = 3, InQuad = 5, OutQuad = 6, InExpo = 17
    }

    public abstract class Tween
    {
        internal float delay, duration;
        internal double elapsed;
        internal int loops = 1, completedLoops;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal UnityEngine.Object target;
        internal bool playing = true, started, complete, killed;
        readonly float born = Time.time;
        readonly Action tick;

        internal Tween(Ease ease)
        {
            this.ease = ease;
            tick = Tick;
            Engine.FrameTick += tick;
        }

        // One frame of a top-level tween, from the frame after the one that created it; an exception kills it.
        void Tick()
        {
            if (!playing || Time.time == born)
            {
                return;
            }
            // As DOTween's safe mode: a shortcut tween whose target was destroyed is killed, without its OnComplete.
            if ((object)target != null && target == null)
            {
                Kill();
                return;
            }
            try
            {
                elapsed += Time.deltaTime;
                if (elapsed < delay + duration - 1e-6)
                {
                    Set((float)elapsed);
                    return;
                }
                Set(float.PositiveInfinity);
                if (loops < 0 || ++completedLoops < loops)
                {
                    elapsed -= duration;
                    Rewind();
                    Set((float)elapsed);
                    return;
                }
                complete = true;
                onComplete?.Invoke();
                // OnComplete may have restarted it.
                if (complete)
                {
                    Kill();
                }
            }
            catch
            {
                // The engine prints it.
                Kill();
                throw;
            }
        }

        // Puts the tween at time t (delay included) of one loop; the start values are taken when it first passes the delay.
        internal void Set(float t)
        {
            if (t < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            float p = t - delay;
            Apply(p >= duration ? 1f : Eval(ease, p / duration));
        }

        internal void Kill()
        {
            killed = true;
            Engine.FrameTick -= tick;
        }

        internal void Nest()
        {
            Engine.FrameTick -= tick;
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Apply(float eased);

        internal abstract void Rewind();

        static float Eval(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InExpo: return t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
                default: return t;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> start;
        Action<float> apply;

        // start reads the start value and returns the setter of an eased fraction 0..1.
        internal Tweener(float duration, Func<Action<float>> start) : base(Ease.OutQuad)
        {
            this.duration = duration;
            this.start = start;
        }

        internal override void Startup()
        {
            apply = start();
        }

        internal override void Apply(float eased)
        {
            apply(eased);
        }

        internal override void Rewind()
        {
            complete = false;
            if (started)
            {
                apply(0f);
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(Tween t, float at)> items = new List<(Tween, float)>();
        internal float lastAt;

        internal Sequence() : base(Ease.Linear)
        {
        }

        internal Sequence Insert(Tween t, float at)
        {
            t.Nest();
            items.Add((t, at));
            duration = Math.Max(duration, at + t.delay + t.duration);
            lastAt = at;
            return this;
        }

        internal Sequence Interval(float interval, bool prepend)
        {
            if (prepend)
            {
                for (int i = 0; i < items.Count; i++)
                {
                    items[i] = (items[i].t, items[i].at + interval);
                }
            }
            lastAt = prepend ? 0f : duration;
            duration += interval;
            return this;
        }

        // Runs the children reached by the eased position; the ones passed get their end values and OnComplete.
        internal override void Apply(float eased)
        {
            bool end = eased >= 1f;
            float q = eased * duration;
            foreach (var (t, at) in items)
            {
                if (t.complete || (!end && q < at))
                {
                    continue;
                }
                bool done = end || q >= at + t.delay + t.duration;
                t.Set(done ? float.PositiveInfinity : q - at);
                if (done)
                {
                    t.complete = true;
                    t.onComplete?.Invoke();
                }
            }
        }

        // Back to the start values, last child first.
        internal override void Rewind()
        {
            complete = false;
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].t.Rewind();
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float a = getter();
                return e => setter(a + (endValue - a) * e);
            });
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                Color a = getter();
                return e => setter(new Color(a.r + (endValue.r - a.r) * e, a.g + (endValue.g - a.g) * e,
                    a.b + (endValue.b - a.b) * e, a.a + (endValue.a - a.a) * e));
            });
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return new Tweener(duration, () =>
            {
                float a = getter().a;
                return e =>
                {
                    Color c = getter();
                    c.a = a + (endValue - a) * e;
                    setter(c);
                };
            });
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return new Sequence().AppendInterval(delay).OnComplete(callback);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOLocalMoveX and DOLocalMoveY also take an optional snapping flag, which this
        /// stub does not have.
        /// </summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, true, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return LocalMove(target, false, endValue, duration);
        }

        static Tweener LocalMove(Transform target, bool x, float endValue, float duration)
        {
            Tweener t = DOTween.To(() => x ? target.localPosition.x : target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                if (x)
                {
                    p.x = v;
                }
                else
                {
                    p.y = v;
                }
                target.localPosition = p;
            }, endValue, duration);
            t.target = target;
            return t;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Tweener t = new Tweener(duration, () =>
            {
                Vector3 a = target.localScale;
                return e => target.localScale = new Vector3(a.x + (endValue.x - a.x) * e,
                    a.y + (endValue.y - a.y) * e, a.z + (endValue.z - a.z) * e);
            });
            t.target = target;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            return s.Insert(t, s.duration);
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            return s.Insert(t, s.lastAt);
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            return s.Interval(interval, false);
        }

        public static Sequence PrependInterval(this Sequence s, float interval)
        {
            return s.Interval(interval, true);
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    // As in DOTween, these do nothing on a null tween.
    public static class TweenExtensions
    {
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t == null)
            {
                return t;
            }
            t.playing = false;
            return t;
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t == null)
            {
                return t;
            }
            t.playing = true;
            return t;
        }

        // From the start, delay included, also from inside the tween's own OnComplete; a killed tween stays dead.
        public static void Restart(this Tween t)
        {
            if (t == null || t.killed)
            {
                return;
            }
            t.elapsed = 0;
            t.completedLoops = 0;
            t.playing = true;
            t.Rewind();
        }
    }
}
