// Part of the small replacement of DOTween: the DO… shortcuts on transforms and UI.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>Tweens of transforms and UI elements; each stops once its target is destroyed.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>Moves the local position to endValue.</summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => Of(target, DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration));

        /// <summary>Moves the local x to endValue.</summary>
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
            => Of(target, DOTween.To(() => target.localPosition.x, x =>
            {
                Vector3 p = target.localPosition;
                p.x = x;
                target.localPosition = p;
            }, endValue, duration));

        /// <summary>Moves the local y to endValue.</summary>
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
            => Of(target, DOTween.To(() => target.localPosition.y, y =>
            {
                Vector3 p = target.localPosition;
                p.y = y;
                target.localPosition = p;
            }, endValue, duration));

        /// <summary>Scales to endValue.</summary>
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Of(target, DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration));

        /// <summary>Scales uniformly to endValue.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        /// <summary>Rotates to the world Euler angles endValue, the shortest way.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Rotate(target, () => endValue, duration, false);

        /// <summary>Rotates to the local Euler angles endValue, the shortest way.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
            => Rotate(target, () => endValue, duration, true);

        /// <summary>Turns to look at the point towards.</summary>
        public static Tweener DOLookAt(this Transform target, Vector3 towards, float duration)
            => Rotate(target, () => Quaternion.LookRotation(towards - target.position).eulerAngles, duration, false);

        /// <summary>Fades the image's or text's alpha to endValue.</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
            => Of(target, DOTween.To(() => target.color.a, a => target.color.a = a, endValue, duration));

        /// <summary>Fades the group's alpha to endValue.</summary>
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Of(target, DOTween.To(() => target.alpha, a => target.alpha = a, endValue, duration));

        /// <summary>Changes the image's or text's colour to endValue.</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color a = default;
            return DOTween.Add(target, duration, () => a = target.color, f => target.color = new Color(
                a.r + (endValue.r - a.r) * f, a.g + (endValue.g - a.g) * f, a.b + (endValue.b - a.b) * f, a.a + (endValue.a - a.a) * f));
        }

        static Tweener Of(UnityEngine.Object target, Tweener t)
        {
            t.target = target;
            return t;
        }

        /// <summary>
        /// DORotate's mode never reaches here, so in this stub every mode turns the shortest way,
        /// unlike DOTween, where FastBeyond360 can turn past a full circle.
        /// </summary>
        static Tweener Rotate(Transform target, Func<Vector3> end, float duration, bool local)
        {
            Vector3 from = default, change = default;
            return DOTween.Add(target, duration, () =>
            {
                from = local ? target.localEulerAngles : target.eulerAngles;
                Vector3 e = end();
                change = new Vector3(Shortest(e.x - from.x), Shortest(e.y - from.y), Shortest(e.z - from.z));
            }, f =>
            {
                if (local)
                {
                    target.localEulerAngles = from + change * f;
                }
                else
                {
                    target.eulerAngles = from + change * f;
                }
            });
        }

        static float Shortest(float angle)
        {
            angle %= 360;
            return angle > 180 ? angle - 360 : angle < -180 ? angle + 360 : angle;
        }
    }
}
