// Stand-in for DOTween (DG.Tweening): real tweens run by the frame loop in game time. Each DO… call
// starts from the target's value at its first step and reaches the end value after its duration;
// OnUpdate runs on each step and OnComplete once at the end; tweens on a destroyed target stop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only two eases exist here, while DOTween offers many more. An ease that is not Linear always
    /// follows the OutQuad curve.
    /// </summary>
    public enum Ease { OutQuad, Linear }

    public enum RotateMode { Fast }

    public class Tween : YieldInstruction
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal float createdAt;
        internal bool unscaled, started, complete;
        internal Ease ease = Ease.OutQuad;
        internal Action startup;
        internal Action<float> apply;
        internal TweenCallback onComplete, onUpdate;
        internal override bool Waiting => !complete;
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.OnFrame += Update;
            Host.OnReset += () => tweens.Clear();
        }

        internal static Tweener To(UnityEngine.Object target, float duration, Action startup, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, startup = startup, apply = apply, createdAt = Time.unscaledTime };
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (Tween t in tweens.ToList())
            {
                if (Time.unscaledTime <= t.createdAt + 1e-6f) continue;
                if (t.target == null) { tweens.Remove(t); continue; }
                if (!t.started) { t.started = true; t.startup(); }
                t.elapsed += t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
                bool end = t.elapsed >= t.duration - 1e-5f;
                try
                {
                    t.apply(end ? 1 : Eased(t.ease, t.elapsed / t.duration));
                    t.onUpdate?.Invoke();
                    if (end)
                    {
                        tweens.Remove(t);
                        t.complete = true;
                        t.onComplete?.Invoke();
                    }
                }
                catch (Exception e) { tweens.Remove(t); Debug.LogException(e); }
            }
        }

        static float Eased(Ease ease, float x)
        {
            return ease == Ease.Linear ? x : 1 - (1 - x) * (1 - x);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
    }

    public static class TweenExtensions
    {
        public static YieldInstruction WaitForCompletion(this Tween t) => t;
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = default, to = default;
            return DOTween.To(target, duration, () => { from = get(); to = end(from); }, x => set(Vector3.Lerp(from, to, x)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            Vector(target, duration, () => target.localScale, v => target.localScale = v, _ => endValue);
        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        /// <summary>
        /// The snapping argument is ignored here and in DOMoveY, DOLocalMoveX, DOLocalMoveY and
        /// DOAnchorPos, so values are never rounded. DOTween rounds them to whole numbers when
        /// snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.position, v => target.position = v, _ => endValue);
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.position, v => target.position = v, f => new Vector3(f.x, endValue, f.z));
        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(endValue, f.y, f.z));
        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false) =>
            Vector(target, duration, () => target.localPosition, v => target.localPosition = v, f => new Vector3(f.x, endValue, f.z));

        static Tweener Rotation(Transform target, float duration, Func<Quaternion> get, Action<Quaternion> set, Vector3 endValue)
        {
            Quaternion from = default, to = Quaternion.Euler(endValue);
            return DOTween.To(target, duration, () => from = get(), x => set(x >= 1 ? to : Quaternion.Slerp(from, to, x)));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotation(target, duration, () => target.rotation, q => target.rotation = q, endValue);
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) =>
            Rotation(target, duration, () => target.localRotation, q => target.localRotation = q, endValue);

        // Shakes about the start rotation, fading out, and ends back on it.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            Quaternion from = default;
            // The fixed seed makes every shake identical from run to run. Vibrato and randomness
            // are ignored, and fadeOut is treated as always true. In DOTween these arguments shape
            // the shake, and its randomness changes between runs.
            var random = new System.Random(1);
            return DOTween.To(target, duration, () => from = target.localRotation, x =>
            {
                float s = x >= 1 ? 0 : strength * (1 - x);
                target.localRotation = from * Quaternion.Euler(new Vector3((float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f, (float)random.NextDouble() - 0.5f) * 2 * s);
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.To(target, duration, () => from = target.color.a, x =>
            {
                Color c = target.color;
                target.color = new Color(c.r, c.g, c.b, from + (endValue - from) * x);
            });
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = 0;
            return DOTween.To(target, duration, () => from = target.fillAmount, x => target.fillAmount = from + (endValue - from) * x);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return DOTween.To(target, duration, () => from = target.anchoredPosition, x => target.anchoredPosition = Vector3.Lerp(from, endValue, x));
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tweener of a given value type; the game's scripts only name its namespace.</summary>
    public class TweenerCore<T> : Tweener { }
}

namespace DG.Tweening.Core.Enums
{
    /// <summary>The tween update loops; the game's scripts only name this namespace.</summary>
    public enum UpdateMode { Update, IgnoreTimeScale }
}
