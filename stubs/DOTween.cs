// Stand-in for DOTween (DG.Tweening): moves and fades a value over its duration as frames run.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        TweenCallback onComplete;

        internal Tweener(float from, float to, float duration, Action<float> set)
        {
            Engine.StartRoutine(Run(from, to, duration, set));
        }

        /// <summary>
        /// Interpolates linearly, while DOTween eases with OutQuad unless told otherwise.
        /// </summary>
        IEnumerator Run(float from, float to, float duration, Action<float> set)
        {
            float t = 0;
            do
            {
                yield return null;
                t += Time.deltaTime;
                set(t < duration ? from + (to - from) * t / duration : to);
            }
            while (t < duration);
            onComplete?.Invoke();
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMoveY(this Transform target, float endValue, float duration) =>
            new Tweener(target.position.y, endValue, duration, y => target.position.y = y);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            new Tweener(target.alpha, endValue, duration, a => target.alpha = a);
    }
}
