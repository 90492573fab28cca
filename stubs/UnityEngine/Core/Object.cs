// Stand-in for UnityEngine.Object: name, instance id, Unity's rule that a destroyed object equals null, Instantiate,
// Destroy (at the end of the frame), DestroyImmediate, DontDestroyOnLoad and FindObjectOfType over active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
        int instanceId = ++nextId;
        string objectName = "";
        internal bool destroyed;

        public string name
        {
            get { return this is Component c && c.gameObject_ is GameObject g ? g.name : objectName; }
            set
            {
                if (this is Component c && c.gameObject_ is GameObject g)
                {
                    g.name = value;
                }
                else
                {
                    objectName = value;
                }
            }
        }

        public int GetInstanceID() { return instanceId; }

        public override int GetHashCode() { return instanceId; }
        public override bool Equals(object other) { return other is Object o ? Same(this, o) : other == null && destroyed; }
        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool Same(Object a, Object b)
        {
            bool aNull = (object)a == null, bNull = (object)b == null;
            if (aNull || bNull)
            {
                return (aNull || a.destroyed) && (bNull || b.destroyed);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator ==(Object a, Object b) { return Same(a, b); }
        public static bool operator !=(Object a, Object b) { return !Same(a, b); }
        public static implicit operator bool(Object o) { return !Same(o, null); }

        public static Object Instantiate(Object original) { return Cloner.Instantiate(original, null, true, null, default); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Instantiate(original, null, true, null, default); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return Instantiate(original, parent, false); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, worldPositionStays, null, default);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Cloner.Instantiate(original, parent, false, position, rotation);
        }

        // A shallow copy with its own id, for objects that are not GameObjects or components (materials and such).
        internal Object Duplicate()
        {
            Object o = (Object)MemberwiseClone();
            o.instanceId = ++nextId;
            return o;
        }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
            {
                pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
            }
        }

        public static void DestroyImmediate(Object obj) { Messages.Destroy(obj); }
        /// <summary>
        /// The allowDestroyingAssets argument is ignored, so both overloads destroy anything. Unity
        /// refuses to destroy an asset unless that argument is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) { Messages.Destroy(obj); }

        // The end-of-frame step of EngineLoop: destroys what is due.
        internal static void DestroyPending()
        {
            List<Object> due = new List<Object>();
            pendingDestroy.RemoveAll(p =>
            {
                if (p.Value > Time.time)
                {
                    return false;
                }
                due.Add(p.Key);
                return true;
            });
            foreach (Object o in due)
            {
                Messages.Destroy(o);
            }
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Any GameObject is marked here, even a child. Unity applies this only to root
            // GameObjects and logs a warning otherwise.
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
            {
                go.dontDestroyOnLoad = true;
            }
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> list = new List<T>();
            // Only components are gathered, so FindObjectsOfType<GameObject>() gives an empty
            // array in this stub, while Unity returns the active GameObjects.
            foreach (GameObject go in Messages.objects)
            {
                if (!go.destroyed && go.activeInHierarchy)
                {
                    list.AddRange(go.GetComponents<T>());
                }
            }
            return list.ToArray();
        }
    }
}
