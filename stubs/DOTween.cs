// Stand-in for DOTween (DG.Tweening), which isn't on NuGet: only the tweens that the menu calls. Each
// moves its value from where it stands to the end value over the duration, one Engine.Step at a
// time, and lands exactly on the end value.
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static void DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            float from = target.localPosition.x;
            Run(p => target.localPosition = new Vector3(Lerp(from, endValue, p), target.localPosition.y, target.localPosition.z), duration);
        }

        public static void DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            Run(p => target.localScale = new Vector3(Lerp(from.x, endValue.x, p), Lerp(from.y, endValue.y, p), Lerp(from.z, endValue.z, p)), duration);
        }

        public static void DOColor(this Image target, Color endValue, float duration)
        {
            Color from = target.color;
            Run(p => target.color = new Color(Lerp(from.r, endValue.r, p), Lerp(from.g, endValue.g, p), Lerp(from.b, endValue.b, p), Lerp(from.a, endValue.a, p)), duration);
        }

        private static float Lerp(float from, float to, float progress)
        {
            return progress >= 1.0f ? to : from + (to - from) * progress;
        }

        private static void Run(Action<float> apply, float duration)
        {
            Engine.Start(Progress(apply, duration));
        }

        private static IEnumerator Progress(Action<float> apply, float duration)
        {
            float start = Engine.Time;
            while (Engine.Time < start + duration)
            {
                apply((Engine.Time - start) / duration);
                yield return null;
            }
            apply(1.0f);
        }
    }
}
