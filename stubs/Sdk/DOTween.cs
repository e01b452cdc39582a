// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance with the engine's frame
// time, linearly whatever the ease; delays run in order.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InBack, OutBack, InOutBack, OutBounce }

    public abstract class Tween
    {
        internal float delay;
        internal float elapsed;
        internal bool completed;

        internal abstract float Duration { get; }

        internal float Span { get { return delay + Duration; } }

        /// <summary>Places the tween at time t from its start, delay included.</summary>
        internal virtual void Goto(float t)
        {
            if (completed || t < delay)
            {
                return;
            }
            Apply(Math.Min(t - delay, Duration));
            if (t - delay >= Duration)
            {
                completed = true;
            }
        }

        internal abstract void Apply(float t);
    }

    public class Tweener : Tween
    {
        readonly Func<Vector3> getter;
        readonly Action<Vector3> setter;
        readonly Vector3 end;
        readonly float duration;
        Vector3 start;
        bool started;

        internal Tweener(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
        }

        internal override float Duration { get { return duration; } }

        internal override void Apply(float t)
        {
            if (!started)
            {
                start = getter();
                started = true;
            }
            setter(Vector3.Lerp(start, end, duration <= 0 ? 1 : t / duration));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, Tween>> parts = new List<KeyValuePair<float, Tween>>();
        float length;

        internal override float Duration { get { return length; } }

        internal void Add(float at, Tween t)
        {
            DOTween.Remove(t);
            parts.Add(new KeyValuePair<float, Tween>(at, t));
            length = Math.Max(length, at + t.Span);
        }

        internal override void Apply(float t)
        {
            foreach (KeyValuePair<float, Tween> part in parts)
            {
                part.Value.Goto(t - part.Key);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new List<Tween>();
        static Updater updater;

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T tween) where T : Tween
        {
            if (updater == null)
            {
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<Updater>();
                running.Clear();
            }
            running.Add(tween);
            return tween;
        }

        internal static void Remove(Tween tween) { running.Remove(tween); }

        internal static Tweener To(Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration)
        {
            return Add(new Tweener(getter, setter, end, duration));
        }

        class Updater : MonoBehaviour
        {
            void Update()
            {
                foreach (Tween t in running.ToArray())
                {
                    t.elapsed += Time.deltaTime;
                    t.Goto(t.elapsed);
                    if (t.completed)
                    {
                        running.Remove(t);
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here and in DOLocalMove, whereas in DOTween it rounds the tweened
        /// values to integers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(() => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localScale, v => target.localScale = v, endValue, duration);
        }

        /// <summary>
        /// The Euler angles are interpolated component by component here, whereas DOTween's default
        /// rotate mode takes the fastest way and never turns beyond 360 degrees.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(() => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.Duration, t);
            return s;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// The ease is ignored, so every tween here moves linearly, whereas DOTween applies the
        /// chosen curve, with OutQuad as its default.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
    }
}
