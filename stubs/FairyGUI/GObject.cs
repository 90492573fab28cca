// Stand-in for FairyGUI's GObject (the base of every UI object), DisplayObject and GoWrapper.
using UnityEngine;

namespace FairyGUI
{
    public class DisplayObject
    {
        GameObject _gameObject;
        internal GObject owner;

        // Made on first use, kept across scene loads like FairyGUI's stage objects.
        public GameObject gameObject
        {
            get
            {
                if (_gameObject == null)
                {
                    _gameObject = new GameObject(string.IsNullOrEmpty(owner?.name) ? "GObject" : owner.name);
                    Object.DontDestroyOnLoad(_gameObject);
                }
                return _gameObject;
            }
        }

        public Transform cachedTransform { get { return gameObject.transform; } }

        internal void Destroy()
        {
            if (_gameObject != null)
            {
                Object.Destroy(_gameObject);
                _gameObject = null;
            }
        }
    }

    public class GoWrapper : DisplayObject
    {
        GameObject _wrapTarget;

        public GameObject wrapTarget
        {
            get { return _wrapTarget; }
            set { SetWrapTarget(value, false); }
        }

        // The wrapped object hangs under the wrapper's own object, so it goes when the wrapper goes.
        public void SetWrapTarget(GameObject target, bool cloneMaterial)
        {
            // The cloneMaterial argument is ignored in this stub. FairyGUI's GoWrapper gives the
            // target its own copies of its materials when cloneMaterial is true.
            _wrapTarget = target;
            if (target != null)
            {
                target.transform.SetParent(cachedTransform, false);
            }
        }
    }

    public class GObject
    {
        public string name = string.Empty;
        public object data;
        public string resourceURL { get; internal set; }
        public GComponent parent { get; internal set; }
        public DisplayObject displayObject { get; internal set; }
        public bool isDisposed { get; private set; }
        internal bool onStage;

        public readonly EventListener onClick, onTouchBegin, onTouchEnd;

        float _x, _y, _width, _height, _scaleX = 1, _scaleY = 1, _alpha = 1;
        int _sortingOrder;
        string _text;

        public bool visible = true;
        // A display gear from the view: a controller of the parent and the page indexes on which this object shows.
        internal string gearController;
        internal int[] gearPages;
        public bool touchable = true;
        public bool grayed;
        public Vector2 pivot;
        public bool pivotAsAnchor;

        public GObject()
        {
            displayObject = new DisplayObject { owner = this };
            onClick = new EventListener(this);
            onTouchBegin = new EventListener(this);
            onTouchEnd = new EventListener(this);
        }

        public float x { get { return _x; } set { _x = value; } }
        public float y { get { return _y; } set { _y = value; } }
        public Vector2 xy { get { return new Vector2(_x, _y); } set { _x = value.x; _y = value.y; } }
        public void SetXY(float xv, float yv) { _x = xv; _y = yv; }

        public float width { get { return _width; } set { _width = value; } }
        public float height { get { return _height; } set { _height = value; } }
        public Vector2 size { get { return new Vector2(_width, _height); } set { _width = value.x; _height = value.y; } }
        public void SetSize(float wv, float hv) { _width = wv; _height = hv; }
        public float actualHeight { get { return _height * _scaleY; } }

        public Vector2 scale { get { return new Vector2(_scaleX, _scaleY); } set { _scaleX = value.x; _scaleY = value.y; } }
        public float alpha { get { return _alpha; } set { _alpha = Mathf.Clamp01(value); } }

        public bool enabled
        {
            get { return !grayed && touchable; }
            set { grayed = !value; touchable = value; }
        }

        // Visible and, with a display gear, its controller on one of the gear's pages.
        internal bool shown
        {
            get { return visible && (gearController == null || System.Array.IndexOf(gearPages, parent.GetController(gearController).selectedIndex) >= 0); }
        }

        public virtual string text { get { return _text; } set { _text = value; } }

        public int sortingOrder
        {
            get { return _sortingOrder; }
            set
            {
                _sortingOrder = value;
                parent?.SortChild(this);
            }
        }

        public GComponent asCom { get { return this as GComponent; } }
        public GButton asButton { get { return this as GButton; } }
        public GTextField asTextField { get { return this as GTextField; } }
        public GTextInput asTextInput { get { return this as GTextInput; } }
        public GImage asImage { get { return this as GImage; } }
        public GLoader asLoader { get { return this as GLoader; } }
        public GGraph asGraph { get { return this as GGraph; } }
        public GList asList { get { return this as GList; } }
        public GProgressBar asProgress { get { return this as GProgressBar; } }
        public GSlider asSlider { get { return this as GSlider; } }

        Vector2 PivotOffset { get { return new Vector2(pivot.x * _width, pivot.y * _height); } }

        // Position, pivot and scale up the parents (the stand-in has no rotation).
        public Vector2 LocalToGlobal(Vector2 pt)
        {
            Vector2 po = PivotOffset;
            Vector2 p = xy + (pivotAsAnchor ? Vector2.zero : po) + new Vector2((pt.x - po.x) * _scaleX, (pt.y - po.y) * _scaleY);
            return parent == null ? p : parent.LocalToGlobal(p);
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            Vector2 p = parent == null ? pt : parent.GlobalToLocal(pt);
            Vector2 po = PivotOffset;
            p -= xy + (pivotAsAnchor ? Vector2.zero : po);
            return new Vector2(_scaleX == 0 ? 0 : p.x / _scaleX + po.x, _scaleY == 0 ? 0 : p.y / _scaleY + po.y);
        }

        public void MakeFullScreen()
        {
            SetSize(GRoot.inst.width, GRoot.inst.height);
        }

        public void RemoveFromParent()
        {
            parent?.RemoveChild(this);
        }

        public GTweener TweenScale(Vector2 endValue, float duration)
        {
            return GTween.To(scale, endValue, duration).SetTarget(this).SetApply(t => scale = t.value);
        }

        public GTweener TweenFade(float endValue, float duration)
        {
            return GTween.To(_alpha, endValue, duration).SetTarget(this).SetApply(t => alpha = t.value.x);
        }

        public virtual void Dispose()
        {
            if (isDisposed)
            {
                return;
            }
            RemoveFromParent();
            isDisposed = true;
            GTween.Kill(this);
            displayObject.Destroy();
        }

        internal virtual void SetOnStage(bool value)
        {
            onStage = value;
        }

        /// <summary>
        /// Stand-in only (for the host): touch begin, then holdSeconds of engine frames, then touch end and
        /// click, as a finger on this object would. Returns false when the object cannot be touched now.
        /// </summary>
        public bool SimulateClick(float holdSeconds = 0f)
        {
            if (!CanTouch())
            {
                return false;
            }
            Stage stage = Stage.inst;
            Stage.isTouchOnUI = true;
            GRoot.inst.touchTarget = this;
            stage.touchPosition = LocalToGlobal(size * 0.5f);
            onTouchBegin.Call();
            stage.onTouchBegin.Call();
            for (float t = 0; t < holdSeconds; t += 1f / 60f)
            {
                EngineLoop.Frame(1f / 60f);
            }
            onTouchEnd.Call();
            stage.onTouchEnd.Call();
            Stage.isTouchOnUI = false;
            GRoot.inst.touchTarget = null;
            if (!isDisposed)
            {
                // A list selects its item and calls onClickItem first, as its own click listener comes first.
                (parent as GList)?.ClickItem(this);
                onClick.Call();
            }
            return true;
        }

        bool CanTouch()
        {
            if (isDisposed || !onStage || !Stage.inst.touchable)
            {
                return false;
            }
            for (GObject o = this; o != null; o = o.parent)
            {
                if (!o.shown || !o.touchable)
                {
                    return false;
                }
            }
            return true;
        }
    }

}
