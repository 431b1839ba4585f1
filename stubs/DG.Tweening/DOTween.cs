// Stand-in for DOTween (DG.Tweening): a tween moves a float from its value at the first frame to an
// end value over a duration, straight (linear), a step per frame of the engine loop; at the end it
// sets the end value, calls its OnComplete callback once and is gone.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();

    public class Tween
    {
        internal DOGetter<float> getter;
        internal DOSetter<float> setter;
        internal float startValue, endValue, duration, elapsed;
        internal bool started;
        internal UnityEngine.Object target;
        internal TweenCallback onComplete;

        // true で終わり
        internal bool Step(float dt)
        {
            if (!ReferenceEquals(target, null) && target == null) return true;
            if (!started) { startValue = getter(); started = true; }
            elapsed += dt;
            float t = duration <= 0f ? 1f : Math.Min(elapsed / duration, 1f);
            setter(t >= 1f ? endValue : startValue + (endValue - startValue) * t);
            if (t < 1f) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static int lastFrame;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Add(new Tweener { getter = getter, setter = setter, endValue = endValue, duration = duration });

        internal static Tweener Add(Tweener t)
        {
            // Engine.Reset は Ticked を空にし、フレーム数を 0 に戻す：前の回のトゥイーンは捨てて掛け直す
            if (Engine.FrameCount < lastFrame) running.Clear();
            lastFrame = Engine.FrameCount;
            Engine.Ticked -= Tick;
            Engine.Ticked += Tick;
            running.Add(t);
            return t;
        }

        static void Tick(float dt)
        {
            lastFrame = Engine.FrameCount;
            foreach (Tween t in running.ToArray())
                if (t.Step(dt)) running.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            DOTween.Add(new Tweener { getter = () => target.alpha, setter = v => target.alpha = v, endValue = endValue, duration = duration, target = target });
    }
}
