// Stand-in for DOTween (DG.Tweening): Transform shortcuts, Tween/Tweener, Ease, SetEase, OnComplete; ticked by EngineLoop.LateTick on scaled time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        /// <summary>
        /// Only InQuad and OutQuad exist here; DOTween's Ease has many more curves, such as Linear
        /// and InOutQuad.
        /// </summary>
        InQuad, OutQuad
    }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal Ease ease = Ease.OutQuad;
        internal Transform target;
        internal float duration, elapsed;
        internal int bornFrame;
        internal bool started;
        internal Action start;
        internal Action<float> apply;

        static readonly List<Tween> running = new List<Tween>();

        static Tween()
        {
            EngineLoop.LateTick += Tick;
        }

        internal void Run(Transform transform, float time)
        {
            target = transform;
            duration = time;
            bornFrame = Time.frameCount;
            running.Add(this);
        }

        static void Tick(float unusedDeltaTime)
        {
            float dt = Time.deltaTime;
            foreach (Tween tw in running.ToArray())
            {
                if (tw.bornFrame == Time.frameCount)
                {
                    continue;
                }
                // Like DOTween's safe mode, a tween whose target was destroyed is killed quietly.
                if (tw.target == null)
                {
                    running.Remove(tw);
                    continue;
                }
                if (!tw.started)
                {
                    tw.started = true;
                    tw.start();
                }
                tw.elapsed += dt;
                float t = tw.duration > 0f ? Math.Min(1f, tw.elapsed / tw.duration) : 1f;
                tw.apply(Eval(tw.ease, t));
                if (t >= 1f)
                {
                    running.Remove(tw);
                    if (tw.onComplete != null) tw.onComplete();
                }
            }
        }

        static float Eval(Ease ease, float t)
        {
            float u = 1f - t;
            switch (ease)
            {
                case Ease.InQuad: return t * t;
                default: return 1f - u * u;
            }
        }
    }

    /// <summary>
    /// Tweener adds nothing to Tween here, whereas DOTween's Tweener carries members such as
    /// ChangeEndValue.
    /// </summary>
    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tw = new Tweener();
            Vector3 from = Vector3.zero;
            tw.start = () => from = target.position;
            tw.apply = e => target.position = from + (endValue - from) * e;
            tw.Run(target, duration);
            return tw;
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tw = new Tweener();
            Vector3 from = Vector3.zero;
            tw.start = () => from = target.localPosition;
            tw.apply = e => target.localPosition = from + (endValue - from) * e;
            tw.Run(target, duration);
            return tw;
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Tweener tw = new Tweener();
            float from = 0f;
            tw.start = () => from = target.localPosition.y;
            tw.apply = e => { Vector3 p = target.localPosition; p.y = from + (endValue - from) * e; target.localPosition = p; };
            tw.Run(target, duration);
            return tw;
        }

        /// <summary>DOTween's default RotateMode.Fast: the shortest way to the end rotation.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Tweener tw = new Tweener();
            Quaternion from = Quaternion.identity;
            Quaternion to = Quaternion.Euler(endValue);
            tw.start = () => from = target.localRotation;
            tw.apply = e => target.localRotation = Quaternion.Slerp(from, to, e);
            tw.Run(target, duration);
            return tw;
        }
    }
}
