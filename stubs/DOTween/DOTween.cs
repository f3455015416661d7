// Stand-in for DOTween (DG.Tweening): tweens on Transform and CanvasGroup that advance on the
// engine's frame loop (Engine.Tick, Time.deltaTime), with eases, delays, OnUpdate/OnComplete and Kill by target.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public abstract class ABSSequentiable
    {
    }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce, INTERNAL_Zero, INTERNAL_Custom
    }

    public abstract class Tween : DG.Tweening.Core.ABSSequentiable
    {
        internal object target;
        internal float duration, delay, elapsed, waited;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onUpdate, onComplete;
        internal bool started, killed;
        internal Action startup;
        internal Action<float> apply;

        // Returns false once the tween is finished or killed.
        internal bool Step(float dt)
        {
            if (killed) return false;
            if (target is UnityEngine.Object && (UnityEngine.Object)target == null) return false;
            if (!started)
            {
                waited += dt;
                if (waited < delay) return true;
                dt = waited - delay;
                started = true;
                if (startup != null) startup();
            }
            elapsed += dt;
            float p = duration <= 0f ? 1f : Math.Min(1f, elapsed / duration);
            apply(EaseCurve.Evaluate(ease, p));
            if (onUpdate != null) onUpdate();
            if (p < 1f || killed) return !killed;
            killed = true;
            if (onComplete != null) onComplete();
            return false;
        }
    }

    public sealed class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action startup, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.startup = startup;
            this.apply = apply;
            DOTween.Add(this);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Tick += Update;
        }

        internal static void Add(Tween t)
        {
            tweens.Add(t);
        }

        static void Update()
        {
            float dt = Time.deltaTime;
            Tween[] now = tweens.ToArray();
            foreach (Tween t in now)
            {
                bool keep;
                try { keep = t.Step(dt); }
                catch (Exception e) { Debug.LogError(e.ToString()); keep = false; }
                if (!keep) tweens.Remove(t);
            }
        }

        public static int Kill(object targetOrId)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                // Matches tweens by target reference only. The library's Kill also kills tweens
                // whose id equals the argument, and it takes an optional flag that completes them
                // first, which this stub lacks.
                if (t.killed || !ReferenceEquals(t.target, targetOrId)) continue;
                n++;
                t.killed = true;
                tweens.Remove(t);
            }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onUpdate = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float e)
        {
            return a + (b - a) * e;
        }

        static float Snap(float v, bool snapping)
        {
            return snapping ? (float)Math.Round(v) : v;
        }

        public static int DOKill(this Component target)
        {
            return DOTween.Kill(target);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.x, e =>
            {
                Vector3 p = target.localPosition;
                p.x = Snap(Lerp(from, endValue, e), snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.localPosition.y, e =>
            {
                Vector3 p = target.localPosition;
                p.y = Snap(Lerp(from, endValue, e), snapping);
                target.localPosition = p;
            });
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localPosition, e =>
            {
                target.localPosition = new Vector3(Snap(Lerp(from.x, endValue.x, e), snapping),
                    Snap(Lerp(from.y, endValue.y, e), snapping), Snap(Lerp(from.z, endValue.z, e), snapping));
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(target, duration, () => from = target.localScale, e =>
            {
                target.localScale = new Vector3(Lerp(from.x, endValue.x, e), Lerp(from.y, endValue.y, e), Lerp(from.z, endValue.z, e));
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha, e => target.alpha = Lerp(from, endValue, e));
        }
    }

    static class EaseCurve
    {
        /// <summary>
        /// The Back eases always overshoot by C1, which is the library's default of 1.70158. The
        /// library lets SetEase pass another overshoot, but this stub has no way to set one.
        /// </summary>
        const float C1 = 1.70158f, C2 = C1 * 1.525f, C3 = C1 + 1f;
        const float C4 = (float)(2 * Math.PI / 3), C5 = (float)(2 * Math.PI / 4.5);

        public static float Evaluate(Ease ease, float t)
        {
            if (ease >= Ease.InQuad && ease <= Ease.InOutQuint)
            {
                int p = 2 + (ease - Ease.InQuad) / 3;
                switch ((ease - Ease.InQuad) % 3)
                {
                    case 0: return Pow(t, p);
                    case 1: return 1f - Pow(1f - t, p);
                    default: return t < 0.5f ? Pow(2f, p - 1) * Pow(t, p) : 1f - Pow(-2f * t + 2f, p) / 2f;
                }
            }
            switch (ease)
            {
                case Ease.Unset: return Evaluate(Ease.OutQuad, t);
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InExpo: return t == 0f ? 0f : Pow(2f, 10f * t - 10f);
                case Ease.OutExpo: return t == 1f ? 1f : 1f - Pow(2f, -10f * t);
                case Ease.InOutExpo:
                    if (t == 0f || t == 1f) return t;
                    return t < 0.5f ? Pow(2f, 20f * t - 10f) / 2f : (2f - Pow(2f, -20f * t + 10f)) / 2f;
                case Ease.InCirc: return 1f - (float)Math.Sqrt(1f - t * t);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.InOutCirc:
                    return t < 0.5f ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
                        : ((float)Math.Sqrt(1f - Pow(-2f * t + 2f, 2)) + 1f) / 2f;
                case Ease.InElastic:
                    if (t == 0f || t == 1f) return t;
                    return -Pow(2f, 10f * t - 10f) * (float)Math.Sin((t * 10f - 10.75f) * C4);
                case Ease.OutElastic:
                    if (t == 0f || t == 1f) return t;
                    return Pow(2f, -10f * t) * (float)Math.Sin((t * 10f - 0.75f) * C4) + 1f;
                case Ease.InOutElastic:
                    if (t == 0f || t == 1f) return t;
                    return t < 0.5f ? -(Pow(2f, 20f * t - 10f) * (float)Math.Sin((20f * t - 11.125f) * C5)) / 2f
                        : Pow(2f, -20f * t + 10f) * (float)Math.Sin((20f * t - 11.125f) * C5) / 2f + 1f;
                case Ease.InBack: return C3 * t * t * t - C1 * t * t;
                case Ease.OutBack: return 1f + C3 * Pow(t - 1f, 3) + C1 * Pow(t - 1f, 2);
                case Ease.InOutBack:
                    return t < 0.5f ? Pow(2f * t, 2) * ((C2 + 1f) * 2f * t - C2) / 2f
                        : (Pow(2f * t - 2f, 2) * ((C2 + 1f) * (t * 2f - 2f) + C2) + 2f) / 2f;
                case Ease.InBounce: return 1f - OutBounce(1f - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? (1f - OutBounce(1f - 2f * t)) / 2f : (1f + OutBounce(2f * t - 1f)) / 2f;
                case Ease.INTERNAL_Zero: return 1f;
                // INTERNAL_Custom and any value not handled above fall through to linear here. The
                // library instead evaluates the AnimationCurve or custom function given to
                // SetEase, which this stub cannot take.
                default: return t;
            }
        }

        static float Pow(float a, float b)
        {
            return (float)Math.Pow(a, b);
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
