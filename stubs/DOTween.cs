// Stand-in for DOTween (DG.Tweening), a small working replacement: DOTween.To tweens a float from its
// current value to the end value over the duration, advanced each frame on scaled time.
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
    }

    public sealed class Tweener
    {
        internal DOSetter<float> m_Setter;
        internal float m_From, m_To, m_Duration, m_Elapsed;
        TweenCallback m_OnComplete;

        /// <summary>Every tween here is linear.</summary>
        public Tweener SetEase(Ease ease) => this;

        public Tweener OnComplete(TweenCallback action)
        {
            m_OnComplete = action;
            return this;
        }

        /// <summary>Stops the tween; its OnComplete is not called.</summary>
        public void Kill() => DOTween.s_Tweens.Remove(this);

        internal void Advance(float deltaTime)
        {
            m_Elapsed += deltaTime;
            float t = m_Duration > 0f ? System.Math.Min(1f, m_Elapsed / m_Duration) : 1f;
            m_Setter(m_From + (m_To - m_From) * t);
            if (t >= 1f)
            {
                Kill();
                m_OnComplete?.Invoke();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> s_Tweens = new List<Tweener>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            var tween = new Tweener { m_Setter = setter, m_From = getter(), m_To = endValue, m_Duration = duration };
            s_Tweens.Add(tween);
            return tween;
        }

        internal static void Tick(float deltaTime)
        {
            foreach (var tween in s_Tweens.ToArray())
            {
                if (s_Tweens.Contains(tween))
                {
                    tween.Advance(deltaTime);
                }
            }
        }
    }
}
