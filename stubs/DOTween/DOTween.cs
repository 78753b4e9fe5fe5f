// Part of the small replacement of DOTween: creating tweens and stepping them every frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>Creates tweens and steps them every frame.</summary>
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent runner;

        /// <summary>Tweens a float from the getter's value to endValue.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(null, duration, () => from = getter(), f => setter(from + (endValue - from) * f));
        }

        /// <summary>Tweens an int (rounded) from the getter's value to endValue.</summary>
        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(null, duration, () => from = getter(), f => setter((int)Math.Round(from + (endValue - from) * f)));
        }

        /// <summary>Tweens a Vector3 from the getter's value to endValue.</summary>
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return Add(null, duration, () => from = getter(), f => setter(from + (endValue - from) * f));
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            if (runner == null)
            {
                tweens.Clear(); // the tweens of a destroyed runner (Engine.Reset) are gone too
                GameObject go = new GameObject("[DOTween]");
                runner = go.AddComponent<DOTweenComponent>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            Tweener t = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        internal static void Step(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.active)
                {
                    t.Step(t.independent ? unscaledDeltaTime : deltaTime);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
    }

    /// <summary>The hidden component that steps the tweens.</summary>
    internal class DOTweenComponent : MonoBehaviour
    {
        void Update()
        {
            DOTween.Step(Time.deltaTime, Time.unscaledDeltaTime);
        }
    }
}
