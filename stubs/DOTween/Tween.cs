// Stand-in for DOTween (DG.Tweening): tweens and delayed calls that run on the engine stand-in's frame loop with a
// linear ease, on scaled time or (SetUpdate(true)) unscaled time, with ids and targets for Kill, delay, loops, relative
// end values and OnComplete, as the game's scripts use them. A tween whose target was destroyed is killed.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>Every ease runs linear here.</summary>
    public enum Ease { Linear, InOutSine }
    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object target, id;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, relative, started, killed;
        internal TweenCallback onComplete;
        /// <summary>Reads the start value when the delay is over.</summary>
        internal Action onStart;
        /// <summary>Sets the value at a point of one loop, 0 to 1.</summary>
        internal Action<float> apply;

        internal void Step()
        {
            if (target is UnityEngine.Object o && o == null) { killed = true; return; }
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (elapsed < delay) return;
            float p = duration > 0f ? (elapsed - delay) / duration : 1f;
            if (loops >= 0 && p >= Math.Max(loops, 1)) Kill(true); else Goto(p);
        }

        /// <summary>p counts loops: 1.5 is half way through the second loop.</summary>
        void Goto(float p)
        {
            if (!started) { started = true; if (onStart != null) onStart(); }
            int n = Math.Max((int)Math.Ceiling(p) - 1, 0);
            float f = p - n;
            if (apply != null) apply(loopType == LoopType.Yoyo && n % 2 == 1 ? 1f - f : f);
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete) Goto(Math.Max(loops, 1));
            killed = true;
            if (complete && onComplete != null) onComplete();
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static TweenRunner runner;

        internal static T Add<T>(T t) where T : Tween
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            tweens.Add(t);
            return t;
        }

        internal static void Step()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed) continue;
                try { t.Step(); }
                catch (Exception e) { t.killed = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Make(null, () => new Vector4(getter(), 0f, 0f, 0f), v => setter(v.x), new Vector4(endValue, 0f, 0f, 0f), duration);
        }

        /// <summary>Kills the tweens with that id or target; complete sets their end value and calls OnComplete first.</summary>
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
                if (!t.killed && (Equals(t.id, targetOrId) || t.target == targetOrId)) { t.Kill(complete); n++; }
            return n;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Add(new Tween { duration = delay, onComplete = callback, unscaled = ignoreTimeScale });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>The hidden object whose Update moves every tween on; made with the first tween, kept across scene loads.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        void Update() { DOTween.Step(); }
    }
}
