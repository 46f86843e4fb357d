// Stand-in for DOTween (DG.Tweening), a tween library with no served package: tweens that move with the
// frames, eased out as DOTween's default, and call back once when done.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration;
        internal float elapsed;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class DOTween
    {
        static List<Tween> tweens = new List<Tween>();

        internal static Tween To(UnityEngine.Object target, float duration, Action<float> apply)
        {
            var tween = new Tween { target = target, duration = duration, apply = apply };
            tweens.Add(tween);
            return tween;
        }

        /// <summary>
        /// Moves every tween on by a frame; one whose target is gone is dropped.
        /// </summary>
        internal static void Step()
        {
            foreach (Tween tween in tweens.ToArray())
            {
                if (tween.target == null)
                {
                    tweens.Remove(tween);
                    continue;
                }
                tween.elapsed += Time.deltaTime;
                float t = Mathf.Clamp01(tween.elapsed / tween.duration);
                tween.apply(1 - (1 - t) * (1 - t));
                if (t >= 1)
                {
                    tweens.Remove(tween);
                    tween.onComplete?.Invoke();
                }
            }
        }

        internal static void Clear()
        {
            tweens.Clear();
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.position;
            return DOTween.To(target, duration, t => target.position = Vector3.Lerp(start, endValue, t));
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.localPosition;
            return DOTween.To(target, duration, t => target.localPosition = Vector3.Lerp(start, endValue, t));
        }

        public static Tween DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            Color start = target.color;
            return DOTween.To(target, duration, t => target.color = new Color(start.r, start.g, start.b, start.a + (endValue - start.a) * t));
        }
    }
}
