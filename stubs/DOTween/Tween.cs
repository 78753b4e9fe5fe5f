// Part of the small replacement of DOTween: tweens, their settings and eases.
using System;

namespace DG.Tweening
{
    /// <summary>Reads the tweened value.</summary>
    public delegate T DOGetter<out T>();

    /// <summary>Writes the tweened value.</summary>
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween callback.</summary>
    public delegate void TweenCallback();

    /// <summary>Easing curves (the ones the game names).</summary>
    public enum Ease { Linear, InQuad, OutQuad, InOutQuad, OutCubic, OutQuart, InOutSine, OutBounce }

    /// <summary>How a looping tween repeats: Yoyo goes back and forth.</summary>
    public enum LoopType { Yoyo }

    /// <summary>How DORotate turns: Fast takes the shortest way.</summary>
    public enum RotateMode { Fast }

    /// <summary>A running animation, stepped every frame by DOTween's hidden component.</summary>
    public abstract class Tween
    {
        internal Ease ease = Ease.OutQuad;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal bool yoyo, independent, playing = true, active = true, started;
        internal TweenCallback onUpdate, onComplete;
        internal UnityEngine.Object target;
        internal Action begin;
        internal Action<float> apply;

        /// <summary>Stops the tween for good.</summary>
        public void Kill() => active = false;

        /// <summary>Pauses the tween.</summary>
        public void Pause() => playing = false;

        /// <summary>Resumes the tween.</summary>
        public void Play() => playing = true;

        internal void Step(float dt)
        {
            if (!playing)
            {
                return;
            }
            if (target is not null && target == null)
            {
                active = false;
                return;
            }
            elapsed += dt;
            float time = elapsed - delay;
            if (time < 0)
            {
                return;
            }
            bool done = time >= duration * loops;
            int loop = done ? loops - 1 : duration > 0 ? (int)(time / duration) : 0;
            float f = done || duration <= 0 ? 1 : time / duration - loop;
            if (yoyo && loop % 2 == 1)
            {
                f = 1 - f;
            }
            try
            {
                if (!started)
                {
                    started = true;
                    begin();
                }
                apply(Evaluate(ease, f));
            }
            catch (Exception)
            {
                active = false;
                return;
            }
            onUpdate?.Invoke();
            if (done)
            {
                active = false;
                onComplete?.Invoke();
            }
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -0.5f * ((2 * t - 1) * (2 * t - 3) - 1);
                case Ease.OutCubic: return (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.OutQuart: return 1 - (t - 1) * (t - 1) * (t - 1) * (t - 1);
                case Ease.InOutSine: return -0.5f * (MathF.Cos(MathF.PI * t) - 1);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                    if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                    return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
                default: return t;
            }
        }
    }

    /// <summary>A tween of one value from its current state to an end value.</summary>
    public class Tweener : Tween
    {
    }

    /// <summary>The fluent settings of a tween; each returns the same tween.</summary>
    public static class TweenSettingsExtensions
    {
        /// <summary>Sets the easing curve (default OutQuad).</summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>Waits this many seconds before starting.</summary>
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>Plays the tween this many times.</summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.yoyo = loopType == LoopType.Yoyo;
            return t;
        }

        /// <summary>True: runs on unscaled time, independent of Time.timeScale.</summary>
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independent = isIndependentUpdate;
            return t;
        }

        /// <summary>The tween is killed when it completes (the game never asks otherwise).</summary>
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween => t;

        /// <summary>Called after every step.</summary>
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        /// <summary>Called once all loops are done.</summary>
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
