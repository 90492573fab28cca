// Stand-in for FairyGUI's GComponent (children, controllers, transitions), Controller, Transition and GearBase.
using System.Collections.Generic;

namespace FairyGUI
{
    public delegate void PlayCompleteCallback();

    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();

        public ScrollPane scrollPane { get; internal set; }
        public int numChildren { get { return _children.Count; } }

        public GObject AddChild(GObject child)
        {
            return AddChildAt(child, _children.Count);
        }

        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child.parent != null)
            {
                child.parent.RemoveChild(child);
            }
            child.parent = this;
            // An out-of-range index is clamped here, unlike FairyGUI, which throws for an invalid
            // child index.
            _children.Insert(System.Math.Clamp(index, 0, _children.Count), child);
            SortChild(child);
            if (onStage)
            {
                child.SetOnStage(true);
            }
            return child;
        }

        // Keeps children ordered by sortingOrder; equal orders keep their places.
        internal void SortChild(GObject child)
        {
            int i = _children.IndexOf(child);
            _children.RemoveAt(i);
            while (i > 0 && _children[i - 1].sortingOrder > child.sortingOrder)
            {
                i--;
            }
            while (i < _children.Count && _children[i].sortingOrder < child.sortingOrder)
            {
                i++;
            }
            _children.Insert(i, child);
        }

        public GObject RemoveChild(GObject child, bool dispose = false)
        {
            int i = _children.IndexOf(child);
            if (i >= 0)
            {
                RemoveChildAt(i, dispose);
            }
            return child;
        }

        public virtual GObject RemoveChildAt(int index, bool dispose = false)
        {
            GObject child = _children[index];
            _children.RemoveAt(index);
            child.parent = null;
            if (child.onStage)
            {
                child.SetOnStage(false);
            }
            if (dispose)
            {
                child.Dispose();
            }
            return child;
        }

        public GObject GetChild(string name)
        {
            return _children.Find(c => c.name == name);
        }

        // An index out of range gives null (callers check for rows scrolled out of a virtual list).
        public GObject GetChildAt(int index)
        {
            // FairyGUI's GetChildAt throws for such an index instead.
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        public int GetChildIndex(GObject child)
        {
            return _children.IndexOf(child);
        }

        public Controller GetController(string name)
        {
            return _controllers.Find(c => c.name == name);
        }

        public Transition GetTransition(string name)
        {
            return _transitions.Find(t => t.name == name);
        }

        internal override void SetOnStage(bool value)
        {
            base.SetOnStage(value);
            foreach (GObject child in _children.ToArray())
            {
                child.SetOnStage(value);
            }
        }

        public override void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            base.Dispose();
            foreach (Transition t in _transitions)
            {
                t.Stop();
            }
            foreach (GObject child in _children.ToArray())
            {
                child.Dispose();
            }
            _children.Clear();
        }
    }

    public class Controller
    {
        public string name;
        public GComponent parent { get; internal set; }
        internal readonly List<string> pageNames = new List<string>();
        int _selectedIndex;

        /// <summary>
        /// selectedIndex has only a getter here and there is no onChanged listener; in FairyGUI the
        /// index can be set, and setting it raises onChanged.
        /// </summary>
        public int selectedIndex { get { return _selectedIndex; } }
        public string selectedPage { get { return _selectedIndex >= 0 ? pageNames[_selectedIndex] : null; } }

        public void SetSelectedIndex(int value)
        {
            if (value < -1 || value >= pageNames.Count)
            {
                throw new System.IndexOutOfRangeException("Invalid selected index " + value + " of controller " + name);
            }
            _selectedIndex = value;
        }

        public void SetSelectedPage(string value)
        {
            int i = pageNames.IndexOf(value);
            if (i < 0)
            {
                throw new System.ArgumentException("No page " + value + " in controller " + name);
            }
            SetSelectedIndex(i);
        }
    }

    // Views carry no keyframes: a transition only takes its duration, then calls back.
    public class Transition
    {
        public string name;
        public GComponent owner { get; internal set; }
        public float duration;
        GTweener _tweener;
        PlayCompleteCallback _onComplete;
        int _times;

        public void Play()
        {
            Play(1, 0, null);
        }

        public void Play(PlayCompleteCallback onComplete)
        {
            Play(1, 0, onComplete);
        }

        // times <= 0 repeats until Stop.
        void Play(int times, float delay, PlayCompleteCallback onComplete)
        {
            Stop(true, true);
            _times = times;
            _onComplete = onComplete;
            _tweener = GTween.DelayedCall(delay + duration).SetTarget(owner).OnComplete(OnLoopEnd);
        }

        void OnLoopEnd()
        {
            if (_times > 0 && --_times == 0)
            {
                _tweener = null;
                PlayCompleteCallback callback = _onComplete;
                _onComplete = null;
                callback?.Invoke();
            }
            else
            {
                _tweener = GTween.DelayedCall(duration).SetTarget(owner).OnComplete(OnLoopEnd);
            }
        }

        public void Stop()
        {
            Stop(true, false);
        }

        public void Stop(bool setToComplete, bool processCallback)
        {
            if (_tweener == null)
            {
                return;
            }
            _tweener.Kill();
            _tweener = null;
            PlayCompleteCallback callback = _onComplete;
            _onComplete = null;
            if (processCallback)
            {
                callback?.Invoke();
            }
        }
    }

    public class GearBase
    {
        // Kept for callers; display gears here switch at once, so nothing tweens between controller pages.
        public static bool disableAllTweenEffect;
    }
}
