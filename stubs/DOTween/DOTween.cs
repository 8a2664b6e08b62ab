// Stand-in for DOTween (DG.Tweening): tweens advanced each frame by a hidden "[DOTween]" object, with ease, OnComplete, Pause.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { OutQuad, OutCirc }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal bool unscaled, paused;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;

        internal abstract void Apply(float k);

        // false: 结束或被丢弃
        internal bool Step()
        {
            // A paused tween returns false here, so Update removes it and it can never resume or
            // reach OnComplete in this stub, unlike DOTween, where a paused tween stays alive
            // until it is played or killed.
            if (paused || (target is not null && target == null)) return false;
            elapsed += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            float k = duration > 0 ? Math.Min(1f, elapsed / duration) : 1f;
            Apply(ease == Ease.OutCirc ? (float)Math.Sqrt(1 - (k - 1) * (k - 1)) : 1 - (1 - k) * (1 - k));
            if (k < 1) return true;
            onComplete?.Invoke();
            return false;
        }
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenComponent driver;

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new TweenerCore<float, float, FloatOptions>(getter, setter, endValue, (a, b, k) => a + (b - a) * k), duration, null);
        }

        internal static T Add<T>(T t, float duration, UnityEngine.Object target) where T : Tween
        {
            if (driver == null)
            {
                tweens.Clear();
                driver = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            }
            t.duration = duration;
            t.target = target;
            tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
                if (!t.Step()) tweens.Remove(t);
        }
    }

    class DOTweenComponent : MonoBehaviour
    {
        void Update() { DOTween.Update(); }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.position, v => target.position = v, endValue, (a, b, k) => a + (b - a) * k), duration, target);
        }

        // 按最短角度转到 endValue（欧拉角）
        public static TweenerCore<Vector3, Vector3, VectorOptions> DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(() => target.eulerAngles, v => target.eulerAngles = v, endValue,
                (a, b, k) => a + new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z)) * k), duration, target);
        }

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Add(new TweenerCore<float, float, FloatOptions>(() => target.localPosition.y, v =>
            {
                Vector3 p = target.localPosition;
                p.y = v;
                target.localPosition = p;
            }, endValue, (a, b, k) => a + (b - a) * k), duration, target);
        }

        static float Wrap(float d) { return ((d % 360) + 540) % 360 - 180; }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        // 与 DOTween 一样，对 null 调用不报错
        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null) t.paused = true;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly DOGetter<T1> getter;
        readonly DOSetter<T1> setter;
        readonly T2 endValue;
        readonly Func<T1, T2, float, T1> lerp;
        T1 startValue;
        bool started;

        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, Func<T1, T2, float, T1> lerp)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
            this.lerp = lerp;
        }

        // 起点在第一帧取值
        internal override void Apply(float k)
        {
            if (!started) { started = true; startValue = getter(); }
            setter(lerp(startValue, endValue, k));
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct FloatOptions { }
}
