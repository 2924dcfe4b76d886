// Small replacement for DOTween (DG.Tweening): the tweens that the game's scripts start, with ease, delay
// and OnComplete. A component kept across scenes advances them each frame; a tween whose target was
// destroyed is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only two eases exist here, where DOTween has many more.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad
    }

    public delegate void TweenCallback();

    /// <summary>
    /// Only SetEase, SetDelay and OnComplete can be chained here; DOTween's tweens also offer
    /// loops, pausing, killing and many other settings.
    /// </summary>
    public class Tweener
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Func<Action<float>> begin;
        private Action<float> apply;
        private Ease ease = Ease.OutQuad;
        private float delay;
        private float elapsed;
        internal TweenCallback onComplete;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        // 返回 true 表示已完成或目标已销毁
        internal bool Advance(float deltaTime, out bool isKilled)
        {
            isKilled = target == null;
            if (isKilled)
            {
                return true;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            if (apply == null)
            {
                // 延迟结束时记录起始值
                apply = begin();
            }
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(ease == Ease.Linear ? t : 1 - (1 - t) * (1 - t));
            return t >= 1;
        }
    }

    internal class TweenRunner : MonoBehaviour
    {
        private static readonly List<Tweener> tweens = new List<Tweener>();
        private static TweenRunner runner;

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (runner == null)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                runner = go.AddComponent<TweenRunner>();
            }
            Tweener tweener = new Tweener(target, duration, begin);
            tweens.Add(tweener);
            return tweener;
        }

        private void Update()
        {
            foreach (Tweener tweener in tweens.ToArray())
            {
                if (tweener.Advance(Time.deltaTime, out bool isKilled))
                {
                    tweens.Remove(tweener);
                    if (!isKilled && tweener.onComplete != null)
                    {
                        tweener.onComplete();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.position, value => target.position = value, endValue);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.position, value => target.position = new Vector3(target.position.x, value.y, target.position.z), new Vector3(0, endValue));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localPosition, value => target.localPosition = value, endValue);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localEulerAngles, value => target.localEulerAngles = value, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, duration, () => target.localScale, value => target.localScale = value, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, duration, () => new Vector3(target.color.a, 0), value => target.color = new Color(target.color.r, target.color.g, target.color.b, value.x), new Vector3(endValue, 0));
        }

        // 起始值在延迟结束时读取
        private static Tweener To(UnityEngine.Object target, float duration, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue)
        {
            return TweenRunner.Add(target, duration, () =>
            {
                Vector3 from = getter();
                return t => setter(Vector3.LerpUnclamped(from, endValue, t));
            });
        }
    }
}
