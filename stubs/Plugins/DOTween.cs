// Stand-in for the DOTween plug-in (DG.Tweening; Unity is not on this machine): the members the game calls.
// Tweens run over simulated time: each live tween advances once a frame in UnityEngine.Host.TweenStep by
// Time.deltaTime (Time.unscaledDeltaTime after SetUpdate(true)), sets its target's value through its ease,
// calls OnComplete at the end, and dies when killed or when its target object is destroyed.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object m_Target;
        internal float m_Duration, m_Elapsed;
        internal bool m_Unscaled, m_Active = true;
        internal Ease m_Ease = Ease.OutQuad;         // DOTween's default ease
        internal TweenCallback m_OnComplete;
        internal Func<Action<float>> m_Setup;        // reads the start value on the first step
        Action<float> m_Apply;

        void Apply(float t)
        {
            if (m_Apply == null) m_Apply = m_Setup();
            m_Apply(m_Ease == Ease.OutQuad ? t * (2 - t) : t);
        }

        internal void Step()
        {
            if (m_Target == null) { m_Active = false; return; } // target destroyed
            m_Elapsed += m_Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            bool end = m_Elapsed >= m_Duration - 0.00001f;   // 5 frames of 0.02 s make 0.1 s
            Apply(end || m_Duration <= 0 ? 1 : m_Elapsed / m_Duration);
            if (end) { m_Active = false; if (m_OnComplete != null) m_OnComplete(); }
        }
    }

    public class Tweener : Tween
    {
    }

    internal static class TweenManager
    {
        static readonly List<Tween> s_Tweens = new List<Tween>();

        internal static Tweener Add(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            var t = new Tweener { m_Target = target, m_Duration = duration, m_Setup = setup };
            Host.TweenStep -= Update;   // hooked once, and again should the host have dropped it
            Host.TweenStep += Update;
            s_Tweens.Add(t);
            return t;
        }

        internal static int Kill(UnityEngine.Object target)
        {
            int n = 0;
            foreach (var t in s_Tweens)
                if (t.m_Active && ReferenceEquals(t.m_Target, target)) { t.m_Active = false; n++; }
            s_Tweens.RemoveAll(t => !t.m_Active);
            return n;
        }

        static void Update()
        {
            foreach (var t in s_Tweens.ToArray())   // tweens made during this step start next frame
            {
                if (!t.m_Active) continue;
                try { t.Step(); }
                catch (Exception e) { t.m_Active = false; Debug.LogException(e); }
            }
            s_Tweens.RemoveAll(t => !t.m_Active);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.m_Ease = ease; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.m_Unscaled = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.m_OnComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static int DOKill(this Component target)
        {
            return TweenManager.Kill(target);
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return TweenManager.Add(target, duration, () =>
            {
                float from = target.alpha;
                return t => target.alpha = from + (endValue - from) * t;
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return TweenManager.Add(target, duration, () =>
            {
                Vector2 from = target.anchoredPosition;
                return t => target.anchoredPosition = from + (endValue - from) * t;
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return TweenManager.Add(target, duration, () =>
            {
                Vector3 from = target.localScale, to = Vector3.one * endValue;
                return t => target.localScale = from + (to - from) * t;
            });
        }

        /// Shakes localScale out to scale + punch and back, in max(2, vibrato * duration) swings of
        /// falling strength (odd swings go the other way, times elasticity), ending on the start scale.
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            return TweenManager.Add(target, duration, () =>
            {
                Vector3 from = target.localScale;
                return t =>
                {
                    float sum = n * (n + 1) / 2f, at = 0;   // swing i lasts (i + 1) / sum of the time
                    Vector3 a = Vector3.zero;
                    for (int i = 0; i < n; i++)
                    {
                        float d = (i + 1) / sum;
                        Vector3 b = i == n - 1 ? Vector3.zero : punch * ((n - i) / (float)n * (i % 2 == 0 ? 1 : -elasticity));
                        if (t <= at + d || i == n - 1) { target.localScale = from + a + (b - a) * Mathf.Clamp01((t - at) / d); return; }
                        at += d;
                        a = b;
                    }
                };
            });
        }
    }
}
