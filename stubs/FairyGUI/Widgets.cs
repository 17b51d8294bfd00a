// Stands in for FairyGUI's widgets: images, graphs, groups, texts, loaders, labels, buttons, progress bars,
// combo boxes, lists, the object pool, the typing effect and the swipe gesture.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    /// <summary>
    /// Imitates FairyGUI widgets with plain state. Labels and buttons push their title and icon
    /// into children named "title" and "icon". The combo box fills a pooled list and shows it as a
    /// GRoot popup. GList stacks its children in one line and keeps a single selection among its
    /// buttons. The pools reuse objects keyed by resource URL.
    /// </summary>
    public class GImage : GObject { }
    public class GGraph : GObject
    {
        public void SetNativeObject(DisplayObject obj) => displayObject = obj;
    }
    public class GGroup : GObject { }
    public class GMovieClip : GObject { }

    public enum AutoSizeType { None, Both, Height, Shrink }

    public class TextFormat
    {
        public int size = 24;
        public Color color = Color.black;
    }

    public class GTextField : GObject
    {
        protected string _text = "";
        public Color color { get => textFormat.color; set => textFormat.color = value; }
        public AutoSizeType autoSize { get; set; } = AutoSizeType.Both;
        public TextFormat textFormat { get; set; } = new TextFormat();
        public override string text { get => _text; set => _text = value ?? ""; }
    }

    public class GRichTextField : GTextField { }

    public class InputTextField : DisplayObject
    {
        public InputTextField(GObject owner) : base(owner) { }
        public EventListener onSubmit => GetListener("onSubmit");
    }

    public class GTextInput : GTextField
    {
        public string promptText { get; set; }
        public int caretPosition { get; set; }
        public InputTextField inputTextField { get; }
        public GTextInput() { displayObject = inputTextField = new InputTextField(this); }
        public EventListener onFocusOut => GetListener("onFocusOut");
        public EventListener onSubmit => inputTextField.onSubmit;
    }

    public class GLoader : GObject
    {
        string _url;
        NTexture _texture;
        /// <summary>
        /// Setting a URL only records it here. FairyGUI's GLoader also loads and shows the content
        /// the URL names.
        /// </summary>
        public string url { get => _url; set { _url = value; _texture = null; } }
        public override string icon { get => _url; set => url = value; }
        public NTexture texture { get => _texture; set { _texture = value; _url = null; } }
        internal override string DescribeText() => _url ?? (_texture != null ? "(texture)" : null);
    }

    public class GLabel : GComponent
    {
        protected GObject _titleObject, _iconObject;
        protected string _title, _icon;

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
        }

        public virtual string title
        {
            get => _title;
            set { _title = value; if (_titleObject != null) _titleObject.text = value; }
        }

        public override string text { get => title; set => title = value; }
        public override string icon
        {
            get => _icon;
            set { _icon = value; if (_iconObject != null) _iconObject.icon = value; }
        }
        internal override string DescribeText() => _titleObject == null ? title : null;
    }

    public enum ButtonMode { Common, Check, Radio }

    public class GButton : GComponent
    {
        protected GObject _titleObject, _iconObject;
        protected Controller _buttonController;
        string _title, _selectedTitle, _icon;
        bool _selected, _down;
        public ButtonMode mode = ButtonMode.Common;
        public bool changeStateOnClick = true;
        /// <summary>
        /// This stub only stores the sound and never plays it, while FairyGUI's GButton plays it
        /// when clicked.
        /// </summary>
        public NAudioClip sound;

        public GButton()
        {
            onTouchBegin.Add(() => { _down = true; SetState(); });
            onTouchEnd.Add(() => { _down = false; SetState(); });
            onClick.Add(OnClickSelf);
        }

        public EventListener onChanged => GetListener("onChanged");

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _iconObject = GetChild("icon");
            _buttonController = GetController("button");
            if (xml != null) Enum.TryParse(xml.GetAttribute("mode", "Common"), out mode);
            SetState();
        }

        void OnClickSelf()
        {
            if (!changeStateOnClick) return;
            if (mode == ButtonMode.Check) { selected = !_selected; onChanged.Call(); }
            else if (mode == ButtonMode.Radio && !_selected) { selected = true; onChanged.Call(); }
        }

        void SetState()
        {
            if (_buttonController == null) return;
            string page = _selected || _down ? "down" : "up";
            if (!enabled && _buttonController.HasPage(_selected ? "selectedDisabled" : "disabled"))
                page = _selected ? "selectedDisabled" : "disabled";
            _buttonController.selectedPage = page;
        }

        public bool selected
        {
            get => _selected;
            set
            {
                if (mode == ButtonMode.Common || _selected == value) { _selected = value && mode != ButtonMode.Common; return; }
                _selected = value;
                SetState();
                UpdateTitle();
            }
        }

        public override bool enabled { get => base.enabled; set { base.enabled = value; SetState(); } }

        void UpdateTitle()
        {
            if (_titleObject != null) _titleObject.text = _selected && _selectedTitle != null ? _selectedTitle : _title;
        }

        public string title { get => _title; set { _title = value; UpdateTitle(); } }
        public string selectedTitle { get => _selectedTitle; set { _selectedTitle = value; UpdateTitle(); } }
        public override string text { get => title; set => title = value; }
        public override string icon
        {
            get => _icon;
            set { _icon = value; if (_iconObject != null) _iconObject.icon = value; }
        }
        internal override string DescribeText() => _titleObject == null ? title : null;
    }

    public class GProgressBar : GComponent
    {
        double _max = 100, _value;
        public double max { get => _max; set => _max = value; }
        /// <summary>
        /// The value is only stored, with no redraw, whereas FairyGUI's GProgressBar updates its
        /// bar and title when the value changes.
        /// </summary>
        public double value { get => _value; set => _value = value; }

        public GTweener TweenValue(double value, float duration) =>
            GTween.To(new Vector2((float)_value, 0), new Vector2((float)value, 0), duration, v => this.value = v.x).SetTarget(this);

        internal override string DescribeText() => _value + "/" + _max;
    }

    public class GComboBox : GComponent
    {
        protected GList _list;
        protected GComponent dropdown;
        GObject _titleObject;
        string _dropdownUrl;
        int _selectedIndex = -1;
        public string[] items { get; set; } = new string[0];
        public string[] values { get; set; } = new string[0];

        public GComboBox() { onClick.Add(ShowDropdown); }

        public EventListener onChanged => GetListener("onChanged");

        internal override void ConstructExtension(XML xml)
        {
            _titleObject = GetChild("title");
            _dropdownUrl = xml?.GetAttribute("dropdown");
        }

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                _selectedIndex = value;
                string t = value >= 0 && value < items.Length ? items[value] : "";
                if (_titleObject != null) _titleObject.text = t;
            }
        }

        public string value
        {
            get => _selectedIndex >= 0 && _selectedIndex < values.Length ? values[_selectedIndex] : null;
            set => selectedIndex = Array.IndexOf(values, value);
        }

        /// <summary>
        /// The setter ignores the value, unlike FairyGUI's GComboBox, where setting text changes
        /// the shown title.
        /// </summary>
        public override string text { get => _selectedIndex >= 0 && _selectedIndex < items.Length ? items[_selectedIndex] : ""; set { } }

        protected virtual void RenderDropdownList()
        {
            _list.RemoveChildrenToPool();
            for (int i = 0; i < items.Length; i++)
            {
                GObject item = _list.AddItemFromPool();
                item.text = items[i];
                item.name = i < values.Length ? values[i] : "";
            }
        }

        void ShowDropdown()
        {
            if (dropdown == null)
            {
                if (_dropdownUrl == null) return;
                dropdown = UIPackage.CreateObjectFromURL(_dropdownUrl).asCom;
                _list = dropdown.GetChild("list").asList;
                _list.onClickItem.Add(OnClickItem);
            }
            RenderDropdownList();
            GRoot.inst.ShowPopup(dropdown, this);
        }

        void OnClickItem(EventContext context)
        {
            GRoot.inst.HidePopup(dropdown);
            selectedIndex = _list.GetChildIndex((GObject)context.data);
            onChanged.Call();
        }
    }

    public delegate void ListItemRenderer(int index, GObject item);
    public delegate string ListItemProvider(int index);

    // Items are laid out in one column (layout="row": one row), the list's scrollPane scrolls them.
    public class GList : GComponent
    {
        public string defaultItem;
        public ListItemRenderer itemRenderer;
        public ListItemProvider itemProvider;
        public bool scrollItemToViewOnClick = true;
        public bool isRow;
        public int lineGap;
        readonly Dictionary<string, Stack<GObject>> _pool = new Dictionary<string, Stack<GObject>>();
        readonly EventCallback1 _clickItem;

        public GList()
        {
            scrollPane = new ScrollPane(this);
            _clickItem = ClickItem;
        }

        public EventListener onClickItem => GetListener("onClickItem");

        public GObject GetFromPool(string url)
        {
            url = UIPackage.NormalizeURL(string.IsNullOrEmpty(url) ? defaultItem : url);
            if (url != null && _pool.TryGetValue(url, out var s) && s.Count > 0) return s.Pop();
            return UIPackage.CreateObjectFromURL(url);
        }

        public void ReturnToPool(GObject obj)
        {
            string url = obj.resourceURL ?? "";
            if (!_pool.TryGetValue(url, out var s)) _pool[url] = s = new Stack<GObject>();
            s.Push(obj);
        }

        public GObject AddItemFromPool() => AddItemFromPool(null);
        public GObject AddItemFromPool(string url) => AddChild(GetFromPool(url));

        public void RemoveChildToPoolAt(int index) => ReturnToPool(RemoveChildAt(index, false));
        public void RemoveChildrenToPool()
        {
            while (_children.Count > 0) RemoveChildToPoolAt(_children.Count - 1);
        }

        public override GObject AddChildAt(GObject child, int index)
        {
            base.AddChildAt(child, index);
            if (child is GButton b) { b.selected = false; b.changeStateOnClick = false; }
            child.onClick.Add(_clickItem);
            Arrange();
            return child;
        }

        public override GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = base.RemoveChildAt(index, dispose);
            child.onClick.Remove(_clickItem);
            Arrange();
            return child;
        }

        void Arrange()
        {
            float pos = 0;
            foreach (GObject c in _children)
            {
                if (isRow) { c.xy = new Vector2(pos, 0); pos += c.width + lineGap; }
                else { c.xy = new Vector2(0, pos); pos += c.height + lineGap; }
            }
        }

        /// <summary>
        /// Selection is always single here: the other buttons are cleared and the clicked one is
        /// set. FairyGUI's GList follows its selectionMode instead, which can also allow several
        /// selected items or none.
        /// </summary>
        void ClickItem(EventContext context)
        {
            GObject item = (GObject)context.sender;
            if (item is GButton b)
            {
                foreach (GObject c in _children) if (c is GButton o && o != b) o.selected = false;
                b.selected = true;
            }
            if (scrollItemToViewOnClick) scrollPane.ScrollToView(item);
            onClickItem.Call(item);
        }

        public int selectedIndex
        {
            get => _children.FindIndex(c => c is GButton b && b.selected);
            set
            {
                for (int i = 0; i < _children.Count; i++)
                    if (_children[i] is GButton b) b.selected = i == value;
            }
        }

        public int numItems
        {
            get => _children.Count;
            set
            {
                for (int i = 0; i < value; i++)
                {
                    string url = UIPackage.NormalizeURL(itemProvider != null ? itemProvider(i) : defaultItem);
                    if (i < _children.Count && _children[i].resourceURL == url) continue;
                    if (i < _children.Count) RemoveChildToPoolAt(i);
                    AddChildAt(GetFromPool(url), i);
                }
                while (_children.Count > value) RemoveChildToPoolAt(_children.Count - 1);
                if (itemRenderer != null)
                    for (int i = 0; i < value; i++) itemRenderer(i, _children[i]);
                Arrange();
            }
        }

        /// <summary>
        /// This does nothing, so the list keeps one real child per item and ChildIndexToItemIndex
        /// maps indexes one to one. FairyGUI's virtual list recycles a few children while
        /// scrolling.
        /// </summary>
        public void SetVirtual() { }
        public int ChildIndexToItemIndex(int index) => index;
        public void ScrollToView(int index) => scrollPane.ScrollToView(_children[index]);

        public void ResizeToFit(int itemCount)
        {
            float size = 0;
            for (int i = 0; i < Math.Min(itemCount, _children.Count); i++)
                size += (isRow ? _children[i].width : _children[i].height) + (i > 0 ? lineGap : 0);
            if (isRow) width = size; else height = size;
        }
    }

    public class GObjectPool
    {
        readonly Dictionary<string, Queue<GObject>> _pool = new Dictionary<string, Queue<GObject>>();
        public Transform manager;
        public GObjectPool(Transform manager) { this.manager = manager; }

        public GObject GetObject(string url)
        {
            url = UIPackage.NormalizeURL(url);
            if (url != null && _pool.TryGetValue(url, out var q) && q.Count > 0) return q.Dequeue();
            return UIPackage.CreateObjectFromURL(url);
        }

        public void ReturnObject(GObject obj)
        {
            string url = obj.resourceURL ?? "";
            if (!_pool.TryGetValue(url, out var q)) _pool[url] = q = new Queue<GObject>();
            q.Enqueue(obj);
        }

        public void Clear()
        {
            foreach (var q in _pool.Values) foreach (GObject o in q) o.Dispose();
            _pool.Clear();
        }
    }

    // Shows the text of a field one character per Print.
    public class TypingEffect
    {
        readonly GTextField _field;
        string _full = "";
        int _shown;
        public TypingEffect(GTextField textField) { _field = textField; }

        public void Start()
        {
            _full = _field.text;
            _shown = 0;
            _field.text = "";
        }

        public bool Print()
        {
            if (_shown >= _full.Length) return false;
            _field.text = _full.Substring(0, ++_shown);
            return true;
        }

        public void Cancel()
        {
            _shown = _full.Length;
            _field.text = _full;
        }
    }

    public class SwipeGesture : EventDispatcher
    {
        public GObject host { get; }
        public Vector2 delta;
        public bool enabled { get; private set; }
        /// <summary>
        /// Nothing here tracks touches, so onMove and onEnd fire only when other code calls them.
        /// FairyGUI's SwipeGesture raises them from drags on the host.
        /// </summary>
        public SwipeGesture(GObject host) { this.host = host; Enable(true); }
        public EventListener onMove => GetListener("onSwipeMove");
        public EventListener onEnd => GetListener("onSwipeEnd");
        public void Enable(bool value) => enabled = value;
        public void Dispose() { Enable(false); RemoveEventListeners(); }
    }
}
