// Stand-in for DOTween (DG.Tweening): a small tween runner for the tweens the game starts. Each
// tween moves its value from where it was to the target over its duration in scaled frame time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// The curve a tween follows from 0 to 1.
    /// </summary>
    public enum Ease
    {
        Linear,
        InOutSine
    }

    /// <summary>
    /// A running tween; it ends exactly on its target, then calls its OnComplete once.
    /// </summary>
    public class Tween
    {
        static readonly List<Tween> running = new();

        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Ease ease;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        internal static Tween Start(UnityEngine.Object target, float duration, Action<float> apply)
        {
            Tween tween = new Tween { target = target, duration = duration, apply = apply };
            running.Add(tween);
            return tween;
        }

        internal static void Kill(UnityEngine.Object target)
        {
            running.RemoveAll(t => ReferenceEquals(t.target, target));
        }

        internal static void StepAll(float deltaTime)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!running.Contains(tween)) continue;
                // A tween whose target was destroyed is dropped silently.
                if (!tween.target)
                {
                    running.Remove(tween);
                    continue;
                }
                tween.elapsed += deltaTime;
                float k = tween.duration <= 0 ? 1 : Math.Min(1, tween.elapsed / tween.duration);
                if (tween.ease == Ease.InOutSine && k < 1) k = -(MathF.Cos(MathF.PI * k) - 1) / 2;
                Engine.Guard(() => tween.apply(k));
                if (k < 1) continue;
                running.Remove(tween);
                if (tween.onComplete != null) Engine.Guard(() => tween.onComplete());
            }
        }

        internal static float Lerp(float from, float to, float k) => k >= 1 ? to : from + (to - from) * k;

        internal static Color Lerp(Color from, Color to, float k)
        {
            return new Color(Lerp(from.r, to.r, k), Lerp(from.g, to.g, k), Lerp(from.b, to.b, k), Lerp(from.a, to.a, k));
        }
    }

    /// <summary>
    /// Settings chained on a new tween.
    /// </summary>
    public static class TweenSettingsExtensions
    {
        public static Tween SetEase(this Tween tween, Ease ease)
        {
            tween.ease = ease;
            return tween;
        }

        public static Tween OnComplete(this Tween tween, TweenCallback action)
        {
            tween.onComplete = action;
            return tween;
        }
    }

    /// <summary>
    /// The tweens that the game starts on its components and materials.
    /// </summary>
    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = target.alpha;
            return Tween.Start(target, duration, k => target.alpha = Tween.Lerp(from, endValue, k));
        }

        public static Tween DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            return Tween.Start(target, duration, k => target.color = Tween.Lerp(from, endValue, k));
        }

        public static Tween DOColor(this Material target, Color endValue, string property, float duration)
        {
            Color from = target.GetColor(property);
            return Tween.Start(target, duration, k => target.SetColor(property, Tween.Lerp(from, endValue, k)));
        }

        public static Tween DOFillAmount(this Image target, float endValue, float duration)
        {
            float from = target.fillAmount;
            return Tween.Start(target, duration, k => target.fillAmount = Tween.Lerp(from, endValue, k));
        }

        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.position;
            return Tween.Start(target, duration, k => target.position = k >= 1 ? endValue : Vector3.Lerp(from, endValue, k));
        }

        public static Tween DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion from = target.rotation;
            Quaternion to = Quaternion.Euler(endValue.x, endValue.y, endValue.z);
            return Tween.Start(target, duration, k => target.rotation = k >= 1 ? to : Quaternion.Lerp(from, to, k));
        }

        /// <summary>
        /// Stops the target's tweens where they are, without completing them.
        /// </summary>
        public static void DOKill(this UnityEngine.Object target)
        {
            Tween.Kill(target);
        }
    }
}
