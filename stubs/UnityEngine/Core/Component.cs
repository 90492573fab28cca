// Stand-in for UnityEngine.Component and Behaviour: the part of a GameObject; lookups and messages go through its GameObject.
using System;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject gameObject_;
        internal bool awoken, started, enabledNow;

        /// <summary>
        /// A destroyed component still returns its GameObject here, so transform, tag and the
        /// lookups keep working through it. In Unity, they throw MissingReferenceException once the
        /// destroy has happened.
        /// </summary>
        public GameObject gameObject { get { return gameObject_; } }
        public Transform transform { get { return gameObject_.transform; } }
        public string tag { get { return gameObject_.tag; } set { gameObject_.tag = value; } }

        // Whether messages (Start, Update, ...) go to it: Behaviours only while enabled.
        internal virtual bool IsEnabled { get { return true; } }

        public bool CompareTag(string tag) { return gameObject_.CompareTag(tag); }
        public T GetComponent<T>() { return gameObject_.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObject_.GetComponent(type); }
        public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject_.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject_.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject_.GetComponentInParent<T>(); }

        public void SendMessage(string methodName) { gameObject_.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObject_.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObject_.SendMessage(methodName, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObject_.SendMessage(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled != value)
                {
                    isEnabled = value;
                    Messages.EnabledChanged(this);
                }
            }
        }

        public bool isActiveAndEnabled { get { return isEnabled && gameObject_ != null && gameObject_.activeInHierarchy; } }

        internal override bool IsEnabled { get { return isEnabled; } }
    }
}
