// Stand-in for Unity's coroutines: Coroutine and the yield instructions (null or any other value: next frame;
// WaitForSeconds: scaled time; WaitForEndOfFrame; WaitUntil;
// a nested IEnumerator or Coroutine: until it ends). Coroutines stop when their object is deactivated or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Here it resumes right after LateUpdate, since nothing is rendered. In Unity it resumes after
    /// all cameras and GUI have rendered, just before the frame is shown.
    /// </summary>
    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    // Waits while keepWaiting is true (checked when yielded, then once a frame).
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Component owner;
        internal readonly IEnumerator routine;
        internal readonly string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal readonly List<Coroutine> waiters = new List<Coroutine>();
        internal object wait;
        internal int waitFrame;
        internal float waitTime;
        internal bool done;

        internal Coroutine(Component owner, IEnumerator routine, string methodName)
        {
            this.owner = owner;
            this.routine = routine;
            this.methodName = methodName;
            stack.Push(routine);
        }
    }

    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (owner.destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine(owner, routine, methodName);
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(Component owner, Predicate<Coroutine> match)
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (c.owner == owner && match(c))
                {
                    c.done = true;
                    running.Remove(c);
                }
            }
        }

        // Runs the coroutine up to its next wait.
        static void Step(Coroutine c)
        {
            c.wait = null;
            while (!c.done)
            {
                IEnumerator top = c.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Messages.LogException(e);
                    Finish(c);
                    return;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    c.stack.Pop();
                    if (c.stack.Count == 0)
                    {
                        Finish(c);
                        return;
                    }
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator inner)
                {
                    c.stack.Push(inner);
                    continue;
                }
                if (y is Coroutine sub)
                {
                    if (sub.done)
                    {
                        continue;
                    }
                    sub.waiters.Add(c);
                }
                c.wait = y;
                c.waitFrame = Time.frameCount;
                if (y is WaitForSeconds w)
                {
                    c.waitTime = Time.time + w.seconds;
                }
                return;
            }
        }

        static void Finish(Coroutine c)
        {
            c.done = true;
            running.Remove(c);
            foreach (Coroutine w in c.waiters)
            {
                if (!w.done && w.wait == c)
                {
                    Step(w);
                }
            }
        }

        // After Update: the coroutines that wait for the next frame, for seconds, or for a condition.
        internal static void Resume()
        {
            foreach (Coroutine c in running.ToArray())
            {
                object w = c.wait;
                if (!c.done && !(w is WaitForEndOfFrame || w is Coroutine)
                    && Time.frameCount > c.waitFrame && (!(w is WaitForSeconds) || Time.time >= c.waitTime))
                {
                    Step(c);
                }
            }
        }

        // At the end of the frame (WaitForEndOfFrame).
        internal static void Resume<T>() where T : YieldInstruction
        {
            foreach (Coroutine c in running.ToArray())
            {
                if (!c.done && c.wait is T)
                {
                    Step(c);
                }
            }
        }
    }
}
