// Stand-in for FairyGUI's GList (plain, virtual and looping lists with item pools) and ScrollPane.
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void ListItemRenderer(int index, GObject item);

    public class GList : GComponent
    {
        public string defaultItem;
        public float lineGap;
        public ListItemRenderer itemRenderer;
        public readonly EventListener onClickItem;
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();
        List<int> _childItems = new List<int>();
        bool _virtual, _loop;
        int _numItems, _selectedIndex = -1;
        float _itemHeight;

        public GList()
        {
            onClickItem = new EventListener(this);
            scrollPane = new ScrollPane(this);
        }

        internal bool isLoop { get { return _loop; } }
        internal float stride { get { return _itemHeight + lineGap; } }

        public void SetVirtual()
        {
            SetVirtual(false);
        }

        public void SetVirtualAndLoop()
        {
            SetVirtual(true);
        }

        // Items then come from the pool; their height (the first child's or the default item's) sets the row step.
        void SetVirtual(bool loop)
        {
            if (_virtual)
            {
                return;
            }
            _virtual = true;
            _loop = loop;
            GObject sample = numChildren > 0 ? GetChildAt(0) : GetFromPool(null);
            _itemHeight = sample.height;
            if (sample.parent == null)
            {
                ReturnToPool(sample);
            }
            RemoveChildrenToPool();
        }

        public GObject GetFromPool(string url)
        {
            url = UIPackage.NormalizeURL(url ?? defaultItem);
            if (url != null && _pool.TryGetValue(url, out Queue<GObject> queue) && queue.Count > 0)
            {
                return queue.Dequeue();
            }
            GObject obj = UIPackage.CreateObjectFromURL(url);
            // A missing item view throws here; FairyGUI's GetFromPool returns null instead.
            if (obj == null)
            {
                throw new System.Exception("FairyGUI: list " + name + " has no item view " + url);
            }
            return obj;
        }

        void ReturnToPool(GObject obj)
        {
            string url = obj.resourceURL ?? string.Empty;
            if (!_pool.TryGetValue(url, out Queue<GObject> queue))
            {
                _pool[url] = queue = new Queue<GObject>();
            }
            queue.Enqueue(obj);
        }

        public GObject AddItemFromPool(string url = null)
        {
            return AddChild(GetFromPool(url));
        }

        public void RemoveChildToPool(GObject child)
        {
            RemoveChild(child);
            ReturnToPool(child);
        }

        public void RemoveChildrenToPool()
        {
            while (numChildren > 0)
            {
                RemoveChildToPool(GetChildAt(0));
            }
        }

        public int numItems
        {
            get { return _virtual ? _numItems : numChildren; }
            set
            {
                if (_virtual)
                {
                    _numItems = value;
                    scrollPane.SetPosY(scrollPane.posY, false, false);
                    RenderVirtual(true);
                    return;
                }
                while (numChildren > value)
                {
                    RemoveChildToPool(GetChildAt(numChildren - 1));
                }
                while (numChildren < value)
                {
                    AddItemFromPool();
                }
                for (int i = 0; i < value; i++)
                {
                    itemRenderer?.Invoke(i, GetChildAt(i));
                }
            }
        }

        public void RefreshVirtualList()
        {
            if (!_virtual)
            {
                throw new System.Exception("FairyGUI: not virtual list");
            }
            RenderVirtual(true);
        }

        internal void OnScrolled()
        {
            if (_virtual)
            {
                RenderVirtual(false);
            }
        }

        // Shows the items under the view (every item when the view has no height): rows still in view keep
        // their object, rows that left go back to the pool, new rows take a pooled object and are rendered.
        void RenderVirtual(bool force)
        {
            List<int> want = new List<int>();
            float view = height, pos = scrollPane.posY;
            if (view <= 0 || stride <= 0)
            {
                for (int i = 0; i < _numItems; i++)
                {
                    want.Add(i);
                }
                pos = 0;
            }
            else if (_numItems > 0)
            {
                int first = Mathf.FloorToInt(pos / stride);
                for (int i = first; i * stride < pos + view; i++)
                {
                    if (_loop || (i >= 0 && i < _numItems))
                    {
                        want.Add(((i % _numItems) + _numItems) % _numItems);
                    }
                }
                pos -= first * stride;
            }
            GObject[] slots = new GObject[want.Count];
            bool[] fresh = new bool[want.Count];
            GObject[] oldObjs = _children.ToArray();
            for (int s = 0; s < want.Count; s++)
            {
                int j = _childItems.IndexOf(want[s]);
                if (j >= 0 && j < oldObjs.Length)
                {
                    slots[s] = oldObjs[j];
                    _childItems[j] = int.MinValue;
                }
            }
            for (int j = 0; j < oldObjs.Length; j++)
            {
                if (j >= _childItems.Count || _childItems[j] != int.MinValue)
                {
                    RemoveChildToPool(oldObjs[j]);
                }
            }
            for (int s = 0; s < want.Count; s++)
            {
                if (slots[s] == null)
                {
                    slots[s] = AddChild(GetFromPool(null));
                    fresh[s] = true;
                }
            }
            _children.Clear();
            _children.AddRange(slots);
            _childItems = want;
            for (int s = 0; s < want.Count; s++)
            {
                slots[s].SetXY(0, s * stride - pos);
                if (fresh[s] || force)
                {
                    if (slots[s] is GButton b)
                    {
                        b.selected = want[s] == _selectedIndex;
                    }
                    itemRenderer?.Invoke(want[s], slots[s]);
                }
            }
        }

        internal float ContentHeight()
        {
            if (_virtual)
            {
                return _numItems * stride - (_loop ? 0 : lineGap);
            }
            float h = -lineGap;
            foreach (GObject c in _children)
            {
                h += c.height + lineGap;
            }
            return Mathf.Max(0, h);
        }

        public int selectedIndex
        {
            get { return _selectedIndex; }
            set
            {
                _selectedIndex = value;
                for (int i = 0; i < numChildren; i++)
                {
                    if (GetChildAt(i) is GButton b)
                    {
                        b.selected = ChildIndexToItemIndex(i) == value;
                    }
                }
            }
        }

        public int ItemIndexToChildIndex(int index)
        {
            return _virtual ? _childItems.IndexOf(index) : index;
        }

        public int ChildIndexToItemIndex(int index)
        {
            if (!_virtual)
            {
                return index;
            }
            return index >= 0 && index < _childItems.Count ? _childItems[index] : -1;
        }

        // Scrolls a virtual list so the item is in view (at the top with setFirst).
        public void ScrollToView(int index, bool ani = false, bool setFirst = false)
        {
            // Non-virtual lists are not scrolled here, while FairyGUI's ScrollToView also scrolls
            // a plain list to the given child.
            if (!_virtual || height <= 0)
            {
                return;
            }
            float top = index * stride, pos = scrollPane.posY;
            if (setFirst || top < pos)
            {
                scrollPane.posY = top;
            }
            else if (top + _itemHeight > pos + height)
            {
                scrollPane.posY = top + _itemHeight - height;
            }
        }

        internal void ClickItem(GObject item)
        {
            selectedIndex = ChildIndexToItemIndex(GetChildIndex(item));
            onClickItem.Call(item);
        }
    }

    public class ScrollPane
    {
        readonly GList _list;
        float _posX, _posY;

        internal ScrollPane(GList list)
        {
            _list = list;
        }

        public float viewWidth { get { return _list.width; } }
        public float viewHeight { get { return _list.height; } }
        public float contentWidth { get { return _list.width; } }
        public float contentHeight { get { return _list.ContentHeight(); } }

        public float posX
        {
            get { return _posX; }
            set { SetPosX(value, false); }
        }

        public float posY
        {
            get { return _posY; }
            set { SetPosY(value, false); }
        }

        public void SetPosX(float value, bool ani)
        {
            // ani is ignored, and because contentWidth is the list's own width, posX always clamps
            // to 0. FairyGUI's pane can animate the move and measures its real content.
            _posX = Mathf.Clamp(value, 0, Mathf.Max(0, contentWidth - viewWidth));
        }

        // Moves at once (ani is not animated); the list redraws at the frame's end, as FairyGUI's refresh comes later
        // and skips a disposed list. A looping list wraps round instead of stopping at its ends.
        public void SetPosY(float value, bool ani)
        {
            SetPosY(value, ani, true);
        }

        internal void SetPosY(float value, bool ani, bool notify)
        {
            float total = contentHeight;
            if (_list.isLoop)
            {
                _posY = total > 0 ? ((value % total) + total) % total : 0;
            }
            else
            {
                _posY = Mathf.Clamp(value, 0, Mathf.Max(0, total - viewHeight));
            }
            if (notify)
            {
                EngineLoop.FrameEnd -= Refresh;
                EngineLoop.FrameEnd += Refresh;
            }
        }

        void Refresh()
        {
            EngineLoop.FrameEnd -= Refresh;
            if (!_list.isDisposed)
            {
                _list.OnScrolled();
            }
        }

        // The project's own call on its FairyGUI copy: moves the content by (dx, dy) at once.
        public void Test(float dx, float dy)
        {
            SetPosX(_posX + dx, false);
            SetPosY(_posY + dy, false);
        }
    }
}
