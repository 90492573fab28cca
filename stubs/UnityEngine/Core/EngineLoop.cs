// Stand-in for the Unity player's main loop (a stand-in-only name): Frame, LoadScene, Quit, and the hooks that the other
// stand-ins tick from. Layouts: LoadScene calls the io stand-in's `LayoutLoader.LoadScene(path)`, which returns the top
// object of the scene with its Awake/OnEnable done (the tree is built under an inactive root, then activated); prefabs
// for Resources.Load wait under an inactive holder and Instantiate copies them into the scene.
// Frame order: Time, EarlyUpdate, Start, fixed steps (FixedUpdate, FixedStep), Update, coroutines,
// LateTick, LateUpdate, WaitForEndOfFrame, destroys, posted SynchronizationContext work, FrameEnd (then, while an async
// void method awaits, the wait that keeps the frame to its deltaTime of real time).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static event Action<float> EarlyUpdate;
        internal static event Action<float> FixedStep;
        internal static event Action<float> LateTick;
        internal static event Action FrameEnd;

        static readonly MainThreadContext context = new MainThreadContext();
        static double fixedTime;
        static bool quit;
        static readonly System.Diagnostics.Stopwatch realClock = System.Diagnostics.Stopwatch.StartNew();
        static double pacedTime;

        public static void Frame(float deltaTime)
        {
            if (quit)
            {
                return;
            }
            Install();
            Time.Advance(deltaTime);
            Raise(EarlyUpdate, Time.deltaTime);
            Messages.RunStarts();
            fixedTime += Time.deltaTime;
            while (Time.fixedDeltaTime > 0f && fixedTime >= Time.fixedDeltaTime - 1e-6)
            {
                fixedTime -= Time.fixedDeltaTime;
                Time.inFixedStep = true;
                Messages.Broadcast("FixedUpdate");
                Raise(FixedStep, Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            Messages.Broadcast("Update");
            Coroutines.Resume();
            Raise(LateTick, Time.deltaTime);
            Messages.Broadcast("LateUpdate");
            Coroutines.Resume<WaitForEndOfFrame>();
            Object.DestroyPending();
            Messages.Sweep();
            context.RunPosted();
            if (FrameEnd != null)
            {
                foreach (Action a in FrameEnd.GetInvocationList())
                {
                    Try(a);
                }
            }
            Pace(deltaTime);
        }

        // Task.Delay counts real time, and the Unity player runs in real time: while an async void method of the game
        // awaits, each frame lasts its deltaTime of real time, so the await resumes after as many frames as in Unity.
        static void Pace(float deltaTime)
        {
            if (context.operations <= 0)
            {
                pacedTime = 0;
                realClock.Restart();
                return;
            }
            pacedTime += deltaTime;
            double wait = pacedTime - realClock.Elapsed.TotalSeconds;
            if (wait > 0)
            {
                Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        // The layout becomes the scene; the objects of an earlier scene go, but those marked DontDestroyOnLoad.
        public static GameObject LoadScene(string layoutPath)
        {
            Install();
            foreach (GameObject go in Messages.objects.ToArray())
            {
                if (go.dontDestroyOnLoad && !go.destroyed && go.transform.parent != null)
                {
                    go.transform.SetParent(null, true);
                }
            }
            foreach (GameObject go in Messages.objects.ToArray())
            {
                if (!go.dontDestroyOnLoad && !go.destroyed && go.transform.parent == null)
                {
                    Messages.Destroy(go);
                }
            }
            Messages.Sweep();
            return LayoutLoader.LoadScene(layoutPath);
        }

        // OnApplicationQuit to every script, then the loop stops (Frame does nothing more).
        public static void Quit()
        {
            if (!quit)
            {
                Install();
                Messages.SendToAll("OnApplicationQuit", null);
                quit = true;
            }
        }

        // Like Unity, the main thread runs with a SynchronizationContext: awaited continuations come back inside Frame.
        static void Install()
        {
            if (SynchronizationContext.Current != context)
            {
                SynchronizationContext.SetSynchronizationContext(context);
            }
        }

        static void Raise(Action<float> hook, float dt)
        {
            if (hook != null)
            {
                foreach (Action<float> a in hook.GetInvocationList())
                {
                    Try(() => a(dt));
                }
            }
        }

        internal static void Try(Action a)
        {
            try
            {
                a();
            }
            catch (Exception e)
            {
                Messages.LogException(e);
            }
        }

        sealed class MainThreadContext : SynchronizationContext
        {
            readonly ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>> queue = new ConcurrentQueue<KeyValuePair<SendOrPostCallback, object>>();

            // From any thread: queued for the posted-work step of a frame.
            public override void Post(SendOrPostCallback d, object state)
            {
                queue.Enqueue(new KeyValuePair<SendOrPostCallback, object>(d, state));
            }

            public override SynchronizationContext CreateCopy() { return this; }

            // Called at the start and end of each async void method that runs on this context.
            internal int operations;
            public override void OperationStarted() { Interlocked.Increment(ref operations); }
            public override void OperationCompleted() { Interlocked.Decrement(ref operations); }

            // The work posted before this step; work that it posts runs in the next frame.
            internal void RunPosted()
            {
                KeyValuePair<SendOrPostCallback, object> item;
                for (int n = queue.Count; n > 0 && queue.TryDequeue(out item); n--)
                {
                    Try(() => item.Key(item.Value));
                }
            }
        }
    }
}
