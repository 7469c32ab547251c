// Stand-in for DOTween's shortcut tweens (DG.Tweening): the DO... extension methods on Transform, RectTransform, UI
// graphics, SpriteRenderer and Material that the game's scripts call; each sets the real property every frame.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>A tween of up to four numbers from the value read at its start to end (or start + end when relative);
        /// angles go the short way round.</summary>
        internal static Tweener Make(object target, Func<Vector4> get, Action<Vector4> set, Vector4 end, float duration, bool angles = false)
        {
            Tweener t = new Tweener { target = target, duration = duration };
            Vector4 from = Vector4.zero, to = end;
            t.onStart = () =>
            {
                from = get();
                if (t.relative) to = from + end;
                else if (angles) to = from + new Vector4(Mathf.DeltaAngle(from.x, end.x), Mathf.DeltaAngle(from.y, end.y), Mathf.DeltaAngle(from.z, end.z), 0f);
            };
            t.apply = p => set(from + (to - from) * p);
            return DOTween.Add(t);
        }

        static Tweener Custom(object target, float duration, Action<float> apply)
        {
            return DOTween.Add(new Tweener { target = target, duration = duration, apply = apply });
        }

        static Tweener WithTarget(Tweener t, object target) { t.target = target; return t; }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return WithTarget(DOTween.To(() => target.localPosition.y, y => target.localPosition = new Vector3(target.localPosition.x, y, target.localPosition.z), endValue, duration), target);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, true);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, true);
        }

        /// <summary>Adds its share of the move each frame, so it adds up with other blendable tweens.</summary>
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return Custom(target, duration, p => { target.position += byValue * p - done; done = byValue * p; });
        }

        public static Tweener DOBlendableLocalRotateBy(this Transform target, Vector3 byValue, float duration)
        {
            Vector3 done = Vector3.zero;
            return Custom(target, duration, p => { target.localRotation = target.localRotation * Quaternion.Euler(byValue * p - done); done = byValue * p; });
        }

        /// <summary>Swings vibrato half-times around the start rotation, dying away, and ends where it started.</summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            Vector3 from = Vector3.zero;
            Tweener t = Custom(target, duration, p => target.localEulerAngles = from + punch * (Mathf.Sin(p * vibrato * Mathf.PI) * (1f - p)));
            t.onStart = () => from = target.localEulerAngles;
            return t;
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration);
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration)
        {
            return Make(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return Make(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return Make(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return Make(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Make(target, () => target.color, v => target.color = v, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return WithTarget(DOTween.To(() => target.fillAmount, v => target.fillAmount = v, endValue, duration), target);
        }

        /// <summary>Kills the tweens on this target; complete sets their end value and calls OnComplete first.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}

// Namespaces the game's scripts import without using a type from them.
namespace DG.Tweening.Plugins.Options { internal static class NamespaceMarker { } }
namespace DG.Tweening.Core.Enums { internal static class NamespaceMarker { } }
