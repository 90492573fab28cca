// Stand-in for FairyGUI's GTween, GTweener and EaseType: time-based tweens ticked by the engine loop.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void GTweenCallback();

    /// <summary>
    /// FairyGUI's EaseType has many more curves than these three.
    /// </summary>
    public enum EaseType
    {
        Linear,
        QuadOut,
        BackOut,
    }

    public class GTweener
    {
        internal Vector2 startValue, endValue;
        internal float delay, duration, elapsed;
        internal EaseType ease = EaseType.QuadOut;
        internal System.Action<GTweener> onApply;
        internal bool killed;
        GTweenCallback _onComplete;

        public Vector2 value;
        public object target { get; private set; }

        public GTweener SetEase(EaseType value) { ease = value; return this; }
        public GTweener SetDelay(float value) { delay = value; return this; }
        public GTweener SetTarget(object value) { target = value; return this; }
        public GTweener OnComplete(GTweenCallback callback) { _onComplete = callback; return this; }
        internal GTweener SetApply(System.Action<GTweener> apply) { onApply = apply; return this; }

        public void Kill(bool complete = false)
        {
            if (killed)
            {
                return;
            }
            if (complete)
            {
                Apply(1f);
                Finish();
            }
            killed = true;
        }

        internal void Tick(float dt)
        {
            if (target is GObject g && g.isDisposed)
            {
                killed = true;
                return;
            }
            elapsed += dt;
            if (elapsed < delay)
            {
                return;
            }
            float t = duration <= 0 ? 1f : Mathf.Clamp01((elapsed - delay) / duration);
            Apply(t);
            if (t >= 1f)
            {
                killed = true;
                Finish();
            }
        }

        void Apply(float t)
        {
            float k = t >= 1f ? 1f : GTween.Evaluate(ease, t);
            value = startValue + (endValue - startValue) * k;
            onApply?.Invoke(this);
        }

        void Finish()
        {
            _onComplete?.Invoke();
        }
    }

    public static class GTween
    {
        static readonly List<GTweener> _active = new List<GTweener>();
        static bool _hooked;

        public static GTweener To(float start, float end, float duration)
        {
            return Add(new Vector2(start, 0), new Vector2(end, 0), duration);
        }

        public static GTweener To(Vector2 start, Vector2 end, float duration)
        {
            return Add(start, end, duration);
        }

        public static GTweener DelayedCall(float delay)
        {
            return Add(Vector2.zero, Vector2.zero, 0).SetDelay(delay);
        }

        public static void Kill(object target, bool complete = false)
        {
            foreach (GTweener t in _active.ToArray())
            {
                if (t.target == target)
                {
                    t.Kill(complete);
                }
            }
        }

        static GTweener Add(Vector2 start, Vector2 end, float duration)
        {
            if (!_hooked)
            {
                _hooked = true;
                EngineLoop.LateTick += Tick;
            }
            GTweener t = new GTweener { startValue = start, endValue = end, value = start, duration = duration };
            _active.Add(t);
            return t;
        }

        static void Tick(float unused)
        {
            // Tweens added by callbacks during this tick start on the next one.
            float dt = Time.deltaTime;
            int count = _active.Count;
            for (int i = 0; i < count; i++)
            {
                if (!_active[i].killed)
                {
                    _active[i].Tick(dt);
                }
            }
            _active.RemoveAll(t => t.killed);
        }

        internal static float Evaluate(EaseType ease, float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case EaseType.QuadOut: return t * (2f - t);
                case EaseType.BackOut: return 1f + (t - 1f) * (t - 1f) * ((s + 1f) * (t - 1f) + s);
                default: return t;
            }
        }
    }
}
