// Stand-in for FairyGUI's Window, GRoot (750 x 1334) and Stage, with two stand-in-only helpers for the host.
using System.Text;
using UnityEngine;

namespace FairyGUI
{
    public class Window : GComponent
    {
        GComponent _contentPane;
        bool _inited;

        public GComponent contentPane
        {
            get { return _contentPane; }
            set
            {
                if (_contentPane == value)
                {
                    return;
                }
                if (_contentPane != null)
                {
                    RemoveChild(_contentPane);
                }
                _contentPane = value;
                if (value != null)
                {
                    AddChild(value);
                    SetSize(value.width, value.height);
                }
            }
        }

        public bool isShowing { get { return parent != null; } }

        public void Hide()
        {
            if (isShowing)
            {
                DoHideAnimation();
            }
        }

        public void HideImmediately()
        {
            parent?.RemoveChild(this);
        }

        public void BringToFront()
        {
            GComponent p = parent;
            if (p != null)
            {
                p._children.Remove(this);
                p._children.Add(this);
                p.SortChild(this);
            }
        }

        public void Init()
        {
            if (_inited)
            {
                return;
            }
            _inited = true;
            OnInit();
            if (isShowing)
            {
                DoShowAnimation();
            }
        }

        protected virtual void OnInit() { }
        protected virtual void OnShown() { }
        protected virtual void OnHide() { }

        protected virtual void DoShowAnimation()
        {
            OnShown();
        }

        protected virtual void DoHideAnimation()
        {
            HideImmediately();
        }

        // As in FairyGUI: the first time on stage runs OnInit (then OnShown), later times OnShown; leaving runs OnHide.
        internal override void SetOnStage(bool value)
        {
            bool was = onStage;
            base.SetOnStage(value);
            if (value && !was)
            {
                if (!_inited)
                {
                    Init();
                }
                else
                {
                    DoShowAnimation();
                }
            }
            else if (!value && was)
            {
                OnHide();
            }
        }
    }

    public class GRoot : GComponent
    {
        static GRoot _inst;

        public static GRoot inst { get { return _inst ??= new GRoot(); } }

        GRoot()
        {
            name = "GRoot";
            SetSize(750, 1334);
            onStage = true;
        }

        public GObject touchTarget { get; internal set; }

        /// <summary>
        /// Stand-in only (the host's screen): the showing windows as an indented tree of visible objects with
        /// their texts, loader urls and controller pages; hidden objects (also by a display gear) and their children are left out, so are the layers.
        /// </summary>
        public string DumpTree()
        {
            StringBuilder sb = new StringBuilder();
            DumpTop(this, sb);
            return sb.ToString();
        }

        // Plain components under GRoot (the layers) only hold windows and are not printed themselves.
        static void DumpTop(GComponent c, StringBuilder sb)
        {
            foreach (GObject o in c._children)
            {
                if (o.visible && !(o is Window) && o.GetType() == typeof(GComponent))
                {
                    DumpTop((GComponent)o, sb);
                }
                else
                {
                    Dump(o, 0, sb, null);
                }
            }
        }

        static void DumpChildren(GComponent c, int depth, StringBuilder sb)
        {
            for (int i = 0; i < c.numChildren; i++)
            {
                GObject o = c.GetChildAt(i);
                Dump(o, depth, sb, c is GList list ? "#" + list.ChildIndexToItemIndex(i) : null);
            }
        }

        static void Dump(GObject o, int depth, StringBuilder sb, string label)
        {
            if (!o.shown)
            {
                return;
            }
            GComponent com = o is Window w ? w.contentPane : o as GComponent;
            sb.Append(' ', depth * 2).Append(label ?? (o is Window ? WindowName((Window)o) : o.name));
            sb.Append(" [").Append(Kind(o)).Append(']');
            if (!string.IsNullOrEmpty(o.text))
            {
                sb.Append(" \"").Append(o.text).Append('"');
            }
            if (o is GLoader loader && !string.IsNullOrEmpty(loader.url))
            {
                sb.Append(' ').Append(loader.url);
            }
            if (o is GProgressBar bar)
            {
                sb.Append(' ').Append(bar.value).Append('/').Append(bar.max);
            }
            if (o is GButton button && button.selected)
            {
                sb.Append(" selected");
            }
            if (o.grayed || !o.touchable)
            {
                sb.Append(" disabled");
            }
            if (com != null)
            {
                foreach (Controller ctr in com._controllers)
                {
                    sb.Append(' ').Append(ctr.name).Append('=').Append(ctr.selectedIndex);
                    if (!string.IsNullOrEmpty(ctr.selectedPage))
                    {
                        sb.Append('(').Append(ctr.selectedPage).Append(')');
                    }
                }
            }
            sb.Append('\n');
            if (com != null)
            {
                DumpChildren(com, depth + 1, sb);
            }
        }

        static string WindowName(Window w)
        {
            return string.IsNullOrEmpty(w.name) ? w.GetType().Name : w.name;
        }

        static string Kind(GObject o)
        {
            string kind = o is Window ? "Window" : o.GetType().Name;
            return kind.StartsWith("G") ? kind.Substring(1) : kind;
        }

        /// <summary>
        /// Stand-in only (the host's click): the object at a path such as "MainWindow/main/shopBtn". The first
        /// name is a window (by name or class) or an object under GRoot and its layers, then child names follow;
        /// a number (or #number) picks a list's item by its index. Null when nothing is there.
        /// </summary>
        public GObject FindByPath(string path)
        {
            string[] parts = path.Split('/');
            GObject cur = FindTop(this, parts[0]);
            for (int i = 1; cur != null && i < parts.Length; i++)
            {
                if (cur is Window w)
                {
                    cur = w.contentPane;
                }
                if (cur is GList list && int.TryParse(parts[i].TrimStart('#'), out int index))
                {
                    cur = list.GetChildAt(list.ItemIndexToChildIndex(index));
                }
                else
                {
                    cur = (cur as GComponent)?.GetChild(parts[i]);
                }
            }
            return cur;
        }

        static GObject FindTop(GComponent c, string name)
        {
            foreach (GObject o in c._children)
            {
                if (o is Window w ? (w.name == name || w.GetType().Name == name) : o.name == name)
                {
                    return o;
                }
                if (!(o is Window) && o is GComponent cc)
                {
                    GObject found = FindTop(cc, name);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }
    }

    public class Stage
    {
        static Stage _inst;

        public static Stage inst { get { return _inst ??= new Stage(); } }

        // True while a touch is on a UI object (the host's clicks); touches through Input land on the scene.
        public static bool isTouchOnUI { get; internal set; }

        public bool touchable = true;
        public Vector2 touchPosition { get; internal set; }
        public readonly EventListener onTouchBegin, onTouchMove, onTouchEnd;

        Stage()
        {
            onTouchBegin = new EventListener(this);
            onTouchMove = new EventListener(this);
            onTouchEnd = new EventListener(this);
        }
    }
}
