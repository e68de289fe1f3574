// Stand-in for DG.Tweening.Tween, Tweener, TweenCallback and Ease (DOTween). A tween moves its value
// from where it is when it starts to its end value over its duration, shaped by its ease; it waits
// its delay first, repeats its loops (-1: forever, each loop from the start) and calls OnUpdate each
// step and OnComplete after the last loop, then kills itself unless auto-kill was turned off. The
// hidden DOTweenComponent steps every live tween each frame.
using System;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InCubic,
        OutCubic,
        InBack,
        InOutCirc,
        OutBack,
        OutElastic,
    }

    public abstract class Tween
    {
        internal const float DefaultOvershootOrAmplitude = 1.70158f;

        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal Ease ease;
        internal float amplitude = DefaultOvershootOrAmplitude, period;
        internal bool autoKill = true, started, complete, killed;
        internal TweenCallback onComplete, onUpdate;

        internal Tween()
        {
            DOTweenComponent.Add(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        /// <summary>Takes the start value.</summary>
        internal abstract void Startup();

        /// <summary>Shows the value at the given time of the given loop.</summary>
        internal abstract void ApplyAt(float time, int loop);

        internal virtual bool TargetDestroyed => !ReferenceEquals(target, null) && target == null;

        internal float Eased(float time) => EaseManager.Evaluate(ease, time, duration, amplitude, period);

        /// <summary>Puts the tween at time t after its delay; true once every loop has played.</summary>
        internal bool Goto(float t)
        {
            if (!started)
            {
                started = true;
                Startup();
            }
            bool done = loops >= 0 && t >= duration * loops;
            int loop = done ? Math.Max(loops - 1, 0) : duration > 0 ? (int)(t / duration) : 0;
            ApplyAt(done ? duration : t - loop * duration, loop);
            onUpdate?.Invoke();
            return done;
        }

        /// <summary>One frame of a tween that is not inside a sequence.</summary>
        internal void Update(float deltaTime)
        {
            if (complete) return;
            if (delay > 0)
            {
                delay -= deltaTime;
                if (delay > 0) return;
                deltaTime = -delay;
                delay = 0;
            }
            elapsed += deltaTime;
            if (Goto(elapsed))
            {
                complete = true;
                onComplete?.Invoke();
                if (autoKill) DoKill(false);
            }
        }

        internal void DoKill(bool completeFirst)
        {
            if (killed) return;
            if (completeFirst && !complete && loops >= 0)
            {
                complete = true;
                Goto(FullDuration);
                onComplete?.Invoke();
            }
            killed = true;
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            ease = Ease.OutQuad;
        }
    }

    /// <summary>The ease curves, as fractions of the change at a time of the duration.</summary>
    static class EaseManager
    {
        internal static float Evaluate(Ease ease, float time, float duration, float amplitude, float period)
        {
            float t = duration > 0 ? time / duration : 1;
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.InCubic:
                    return t * t * t;
                case Ease.OutCubic:
                    t -= 1;
                    return t * t * t + 1;
                case Ease.InOutCirc:
                    if (t < 0.5f) return (1 - (float)Math.Sqrt(1 - 4 * t * t)) / 2;
                    t = 2 * t - 2;
                    return ((float)Math.Sqrt(1 - t * t) + 1) / 2;
                case Ease.InBack:
                    return t * t * ((amplitude + 1) * t - amplitude);
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((amplitude + 1) * t + amplitude) + 1;
                case Ease.OutElastic:
                    if (t <= 0) return 0;
                    if (t >= 1) return 1;
                    // The period is in seconds (default: 0.3 of the duration); an amplitude below 1 counts as 1.
                    double p = period > 0 ? period : duration * 0.3;
                    double a = amplitude, s;
                    if (a < 1)
                    {
                        a = 1;
                        s = p / 4;
                    }
                    else s = p / (2 * Math.PI) * Math.Asin(1 / a);
                    return (float)(a * Math.Pow(2, -10 * t) * Math.Sin((t * duration - s) * 2 * Math.PI / p) + 1);
                default:
                    return t;
            }
        }
    }
}
