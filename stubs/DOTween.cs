// Stand-in for DOTween (DG.Tweening): tweens that really interpolate over the stand-in's time
// (scaled, or unscaled with SetUpdate(true)), with ease, delay, loops, callbacks and Kill.
// Host.Step updates them once a frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuad, InQuint, OutCirc, InExpo, OutExpo, OutBounce }

    public enum LoopType { Restart, Yoyo, Incremental }

    public enum RotateMode { Fast }

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public delegate void TweenCallback();

    public class Tween
    {
        internal float m_Duration;
        internal float m_Delay;
        internal int m_Loops = 1;
        internal LoopType m_LoopType;
        internal Ease m_Ease = Ease.OutQuad;
        internal bool m_Unscaled;
        internal bool m_AutoKill = true;
        internal TweenCallback m_OnComplete;
        internal TweenCallback m_OnUpdate;
        internal UnityEngine.Object m_Target;
        // Taken when the tween starts: sets the value for a loop number and an eased 0..1 position.
        internal Func<Action<int, float>> m_Setup;
        Action<int, float> m_Apply;
        float m_Elapsed;
        internal bool m_Active = true;
        internal bool m_Complete;

        internal void Update()
        {
            if (!m_Active || m_Complete) return;
            if (m_Target is UnityEngine.Object && m_Target == null)
            {
                m_Active = false;
                return;
            }
            m_Elapsed += m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (m_Elapsed < m_Delay) return;
            try
            {
                if (m_Apply == null) m_Apply = m_Setup();
                float t = m_Elapsed - m_Delay;
                int loop = m_Duration <= 0 ? 0 : (int)(t / m_Duration);
                bool done = m_Loops >= 0 && loop >= Math.Max(1, m_Loops);
                float p = done ? 1 : m_Duration <= 0 ? 1 : (t - loop * m_Duration) / m_Duration;
                if (done) loop = Math.Max(1, m_Loops) - 1;
                Apply(loop, p);
                m_OnUpdate?.Invoke();
                if (done || (m_Duration <= 0 && m_Loops >= 0)) Finish();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                m_Active = false;
            }
        }

        void Apply(int loop, float p)
        {
            float e = EaseValue(p);
            if (m_LoopType == LoopType.Yoyo && loop % 2 == 1) e = EaseValue(1 - p);
            m_Apply(m_LoopType == LoopType.Incremental ? loop : 0, e);
        }

        void Finish()
        {
            m_Complete = true;
            if (m_AutoKill) m_Active = false;
            m_OnComplete?.Invoke();
        }

        internal void Kill(bool complete)
        {
            if (!m_Active) return;
            if (complete && !m_Complete)
            {
                if (m_Apply == null) m_Apply = m_Setup();
                Apply(Math.Max(1, m_Loops) - 1, 1);
                Finish();
            }
            m_Active = false;
        }

        float EaseValue(float t)
        {
            switch (m_Ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutBounce:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
                default: return t * (2 - t);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static Tweener Add(float duration, UnityEngine.Object target, Func<Action<int, float>> setup)
        {
            var t = new Tweener { m_Duration = duration, m_Target = target, m_Setup = setup };
            s_Tweens.Add(t);
            return t;
        }

        internal static void Update()
        {
            int n = s_Tweens.Count;
            for (int i = 0; i < n; i++) s_Tweens[i].Update();
            s_Tweens.RemoveAll(t => !t.m_Active);
        }

        internal static void KillAll() { s_Tweens.Clear(); }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(null, () => getter(), v => setter(v), endValue, duration);
        }

        // A number from where it stands when the tween starts to endValue (adding up over
        // incremental loops).
        internal static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float endValue, float duration)
        {
            return Add(duration, target, () =>
            {
                float from = get();
                return (loop, e) => set(from + (endValue - from) * (loop + e));
            });
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Float(null, () => getter(), v => setter((int)Math.Round(v)), endValue, duration);
        }

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Add(duration, null, () =>
            {
                Color from = getter();
                return (loop, e) => setter(Color.Lerp(from, endValue, e));
            });
        }

        internal static Tweener To(UnityEngine.Object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return Add(duration, target, () =>
            {
                Vector3 from = getter();
                return (loop, e) => setter(from + (endValue - from) * (loop + e));
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }

        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.m_Loops = loops; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.m_Loops = loops;
            t.m_LoopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.m_Delay = delay; return t; }

        // true: the tween runs on unscaled time, so it goes on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween { t.m_AutoKill = autoKillOnCompletion; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.m_OnUpdate = action; return t; }
    }

    // As in DOTween, these take a null tween quietly.
    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { t?.Kill(complete); }

        public static bool IsPlaying(this Tween t) { return t != null && t.m_Active && !t.m_Complete; }

        public static T Play<T>(this T t) where T : Tween { return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.color.a, a => { Color c = target.color; c.a = a; target.color = c; }, endValue, duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return DOTween.Float(target, () => target.localScale.y, y => { Vector3 v = target.localScale; v.y = y; target.localScale = v; }, endValue, duration);
        }

        // Fast: each angle takes the short way round.
        static Tweener Rotate(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float duration)
        {
            return DOTween.Add(duration, target, () =>
            {
                Vector3 from = get();
                Vector3 d = endValue - from;
                d = new Vector3(Short(d.x), Short(d.y), Short(d.z));
                return (loop, e) => set(from + d * (loop + e));
            });
        }

        static float Short(float a) { return Mathf.Repeat(a + 180, 360) - 180; }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration);
        }

        // Shakes the local rotation about where it was, dying away, and ends where it began.
        public static Tweener DOShakeRotation(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            // vibrato and randomness are ignored in this stub. Each frame it sets a fresh random
            // offset on every axis, within a strength that falls linearly to 0. DOTween is
            // different: its vibrato sets how much the shake vibrates, and its randomness varies
            // the direction of each step.
            return DOTween.Add(duration, target, () =>
            {
                Vector3 from = target.localEulerAngles;
                return (loop, e) =>
                {
                    float k = strength * (1 - e);
                    target.localEulerAngles = e >= 1 ? from : from + new Vector3(UnityEngine.Random.Range(-k, k), UnityEngine.Random.Range(-k, k), UnityEngine.Random.Range(-k, k));
                };
            }).SetEase(Ease.Linear);
        }
    }
}
