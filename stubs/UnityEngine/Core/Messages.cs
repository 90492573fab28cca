// Stand-in for Unity's message dispatch: the scene's objects and components, messages found by reflection (private ones
// too, in base classes too) and called in Unity's order, activation (Awake, OnEnable, OnDisable), destruction
// (OnDestroy) and SendMessage. An exception in a message is logged and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Messages
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        static List<Component> pendingStart = new List<Component>();
        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        // The method `name` of the type or its bases with `args` parameters (-1: none or one).
        internal static MethodInfo Find(Type type, string name, int args)
        {
            MethodInfo found;
            if (!cache.TryGetValue((type, name, args), out found))
            {
                for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        int n = m.GetParameters().Length;
                        if (m.Name == name && !m.IsGenericMethodDefinition && (args < 0 ? n <= 1 : n == args))
                        {
                            found = m;
                            break;
                        }
                    }
                }
                cache[(type, name, args)] = found;
            }
            return found;
        }

        internal static void Call(Component c, string name)
        {
            MethodInfo m = Find(c.GetType(), name, 0);
            if (m != null)
            {
                Invoke(c, m, null);
            }
        }

        static void Invoke(Component c, MethodInfo m, object[] args)
        {
            try
            {
                // A message written as an IEnumerator (IEnumerator Start) runs as a coroutine.
                if (m.Invoke(c, args) is IEnumerator routine && c is MonoBehaviour mb)
                {
                    mb.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                LogException(e is TargetInvocationException ? e.InnerException : e);
            }
        }

        internal static void LogException(Exception e)
        {
            // One line: the message and the first two frames of the game's own code.
            IEnumerable<string> frames = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).Where(l => !l.Contains(" System.") && !l.Contains("InvokeStub_"));
            Debug.LogError(e.GetType().Name + ": " + e.Message + " " + string.Join(" ", frames.Take(2)));
        }

        static bool Running(Component c)
        {
            return !c.destroyed && c.IsEnabled && c.gameObject.activeInHierarchy;
        }

        // The start of each frame: Start for the components enabled since the last frame.
        internal static void RunStarts()
        {
            List<Component> list = pendingStart;
            pendingStart = new List<Component>();
            foreach (Component c in list)
            {
                if (!c.started && Running(c))
                {
                    c.started = true;
                    Call(c, "Start");
                }
            }
        }

        // Update, FixedUpdate or LateUpdate to each running component that has had its Start.
        internal static void Broadcast(string name)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.started && Running(c))
                {
                    Call(c, name);
                }
            }
        }

        // OnApplicationQuit, OnApplicationFocus(bool), OnApplicationPause(bool) to every awake component.
        internal static void SendToAll(string name, object value)
        {
            foreach (Component c in components.ToArray())
            {
                MethodInfo m = Find(c.GetType(), name, -1);
                if (m != null && c.awoken && !c.destroyed)
                {
                    Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
        }

        internal static void Send(GameObject go, string name, object value, SendMessageOptions options)
        {
            bool found = false;
            foreach (Component c in go.components.ToArray())
            {
                MethodInfo m = Find(c.GetType(), name, -1);
                if (m != null && !c.destroyed)
                {
                    found = true;
                    Invoke(c, m, m.GetParameters().Length == 0 ? null : new object[] { value });
                }
            }
            if (!found && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + name + " has no receiver!");
            }
        }

        // The object's component has come into an active object: Awake once, then OnEnable if enabled.
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeInHierarchy)
            {
                return;
            }
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (Running(c))
            {
                Enable(c);
            }
        }

        // OnEnable and OnDisable alternate: a component woken early (added in a parent's Awake) is not enabled twice.
        static void Enable(Component c)
        {
            if (c.enabledNow)
            {
                return;
            }
            c.enabledNow = true;
            Call(c, "OnEnable");
            if (!c.started)
            {
                pendingStart.Add(c);
            }
        }

        static void Disable(Component c)
        {
            if (c.enabledNow)
            {
                c.enabledNow = false;
                Call(c, "OnDisable");
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (b.gameObject != null && b.awoken && !b.destroyed && b.gameObject.activeInHierarchy)
            {
                if (b.enabled)
                {
                    Enable(b);
                }
                else
                {
                    Disable(b);
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool was)
        {
            if (!go.destroyed && go.activeInHierarchy != was)
            {
                Propagate(go, !was);
            }
        }

        // The object and its active children became active (Awake, OnEnable) or inactive (OnDisable; coroutines stop).
        static void Propagate(GameObject go, bool on)
        {
            foreach (Component c in go.components.ToArray())
            {
                if (c is Transform)
                {
                    continue;
                }
                if (on)
                {
                    Wake(c);
                }
                else
                {
                    if (c.awoken && c.IsEnabled && !c.destroyed)
                    {
                        Disable(c);
                    }
                    Coroutines.Stop(c, r => true);
                }
            }
            foreach (Transform t in go.transform.children.ToArray())
            {
                if (t.gameObject.activeSelf)
                {
                    Propagate(t.gameObject, on);
                }
            }
        }

        internal static void Destroy(Object o)
        {
            if (o == null)
            {
                return;
            }
            if (o is GameObject go)
            {
                if (go.activeInHierarchy)
                {
                    Propagate(go, false);
                }
                go.transform.Detach();
                Kill(go);
            }
            else if (o is Transform)
            {
                Debug.LogError("Destroying the Transform of '" + o.name + "' is not allowed; destroy its GameObject.");
            }
            else if (o is Component c)
            {
                if (c.awoken && Running(c))
                {
                    Disable(c);
                }
                Remove(c);
            }
            else
            {
                o.destroyed = true;
            }
        }

        static void Kill(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Remove(c);
            }
            foreach (Transform t in go.transform.children.ToArray())
            {
                Kill(t.gameObject);
            }
            go.destroyed = true;
        }

        static void Remove(Component c)
        {
            if (c.awoken)
            {
                Call(c, "OnDestroy");
            }
            Coroutines.Stop(c, r => true);
            c.destroyed = true;
            if (!(c is Transform))
            {
                c.gameObject.components.Remove(c);
            }
        }

        // After the frame's destroys: drop the dead from the lists.
        internal static void Sweep()
        {
            objects.RemoveAll(g => g.destroyed);
            components.RemoveAll(c => c.destroyed);
        }
    }
}
