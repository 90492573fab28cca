// Stand-in for UnityEngine.GameObject: active state, tag, layer, components (found by class or interface), messages,
// and Find by name or path among active objects.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool dontDestroyOnLoad;
        bool isActive = true;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            Messages.objects.Add(this);
            Attach(new Transform());
        }

        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any string is accepted as a tag here. Unity throws for a tag that is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        /// <summary>
        /// Any int is stored here. Unity logs an error for a layer outside 0 to 31.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf { get { return isActive; } }
        public bool active { get { return isActive; } set { SetActive(value); } }
        public bool activeInHierarchy
        {
            get { return isActive && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (isActive != value)
            {
                bool was = activeInHierarchy;
                isActive = value;
                Messages.ActiveChanged(this, was);
            }
        }

        /// <summary>
        /// A tag that is not defined simply gives false here, unlike Unity, which reports an error
        /// for it.
        /// </summary>
        public bool CompareTag(string tag) { return this.tag == tag; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type componentType)
        {
            Component c = (Component)Activator.CreateInstance(componentType, true);
            if (c is Transform t && transform != null)
            {
                // A Transform kind (RectTransform) takes the place of the plain Transform, as in Unity.
                t.TakeOver(transform);
                transform.destroyed = true;
                components[0] = t;
                transform = t;
                t.gameObject_ = this;
                return t;
            }
            if (c.GetType().Assembly != typeof(Object).Assembly)
            {
                Cloner.FillSerialized(c);
            }
            Attach(c);
            return c;
        }

        void Attach(Component c)
        {
            c.gameObject_ = this;
            components.Add(c);
            if (c is Transform t)
            {
                transform = t;
                return;
            }
            Messages.components.Add(c);
            if (activeInHierarchy)
            {
                Messages.Wake(c);
            }
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public Component GetComponent(Type type)
        {
            return components.Find(c => type.IsInstanceOfType(c));
        }

        public T[] GetComponents<T>() { return components.FindAll(c => c is T).ConvertAll(c => (T)(object)c).ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive, true);
            return list.Count > 0 ? list[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(list, includeInactive, false);
            return list.ToArray();
        }

        void Collect<T>(List<T> list, bool includeInactive, bool firstOnly)
        {
            if (!includeInactive && !activeInHierarchy)
            {
                return;
            }
            list.AddRange(GetComponents<T>());
            foreach (Transform child in transform.children)
            {
                if (firstOnly && list.Count > 0)
                {
                    return;
                }
                child.gameObject.Collect(list, includeInactive, firstOnly);
            }
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default(T);
        }

        public void SendMessage(string methodName) { Messages.Send(this, methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { Messages.Send(this, methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { Messages.Send(this, methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { Messages.Send(this, methodName, value, options); }

        // By name, or by path ("a/b/c": c whose parent is b whose parent is a; "/a/b": a is a root), among active objects.
        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Messages.objects)
            {
                if (go.destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                Transform t = go.transform;
                int i = parts.Length - 1;
                while (i >= 0 && t != null && t.name == parts[i])
                {
                    t = t.parentT;
                    i--;
                }
                if (i < 0 && (!name.StartsWith("/") || t == null))
                {
                    return go;
                }
            }
            return null;
        }
    }
}
