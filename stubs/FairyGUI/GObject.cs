// Stands in for FairyGUI's GObject and its display side (DisplayObject, Container, Stage, NGraphics, NTexture):
// a node of the display tree with layout values, events and tweens, without pixels.
using System;
using UnityEngine;

namespace FairyGUI
{
    public class GObject : EventDispatcher
    {
        public string name = "";
        public string resourceURL { get; internal set; }
        public object data;
        public int initWidth, initHeight;
        public GComponent parent { get; internal set; }
        public DisplayObject displayObject { get; protected set; }
        public bool isDisposed { get; private set; }
        public int sortingOrder
        {
            get => _sortingOrder;
            set { if (_sortingOrder == value) return; _sortingOrder = value; parent?.SetChildIndex(this, int.MaxValue); }
        }
        public bool draggable { get; set; }
        public bool grayed { get; set; }

        int _sortingOrder;
        float _x, _y, _width, _height, _pivotX, _pivotY, _rotation, _alpha = 1;
        Vector2 _scale = Vector2.one;
        bool _pivotAsAnchor, _visible = true, _touchable = true;
        internal Controller gearController;
        internal string[] gearPages;

        public GObject() { displayObject = new DisplayObject(this); }

        public float x { get => _x; set => SetPosition(value, _y); }
        public float y { get => _y; set => SetPosition(_x, value); }
        public Vector2 xy { get => new Vector2(_x, _y); set => SetPosition(value.x, value.y); }
        public Vector3 position { get => new Vector3(_x, _y, 0); set => SetPosition(value.x, value.y); }

        void SetPosition(float xv, float yv)
        {
            if (_x == xv && _y == yv) return;
            _x = xv; _y = yv;
            HandlePositionChanged();
        }

        public float width { get => _width; set => SetSize(value, _height); }
        public float height { get => _height; set => SetSize(_width, value); }
        public Vector2 size { get => new Vector2(_width, _height); set => SetSize(value.x, value.y); }
        public float actualWidth => _width * _scale.x;
        public float actualHeight => _height * _scale.y;

        public void SetSize(float wv, float hv)
        {
            if (_width == wv && _height == hv) return;
            _width = wv; _height = hv;
            HandleSizeChanged();
        }

        public Vector2 scale { get => _scale; set { _scale = value; HandleScaleChanged(); } }
        public float scaleX { get => _scale.x; set => SetScale(value, _scale.y); }
        public float scaleY { get => _scale.y; set => SetScale(_scale.x, value); }
        public void SetScale(float wv, float hv) => scale = new Vector2(wv, hv);

        public float pivotX { get => _pivotX; set => SetPivot(value, _pivotY, _pivotAsAnchor); }
        public float pivotY { get => _pivotY; set => SetPivot(_pivotX, value, _pivotAsAnchor); }
        public bool pivotAsAnchor { get => _pivotAsAnchor; set => SetPivot(_pivotX, _pivotY, value); }
        public void SetPivot(float xv, float yv) => SetPivot(xv, yv, false);
        public void SetPivot(float xv, float yv, bool asAnchor) { _pivotX = xv; _pivotY = yv; _pivotAsAnchor = asAnchor; }

        public float rotation { get => _rotation; set => _rotation = value; }
        public float alpha { get => _alpha; set => _alpha = value; }
        public bool visible
        {
            // The getter folds the display gear into the flag, so the object counts as visible
            // only while the controller's selected page name, or its index as text, is in
            // gearPages; FairyGUI's visible returns the flag alone and matches gear pages by page
            // id.
            get => _visible && (gearController == null || Array.IndexOf(gearPages, gearController.selectedPage) >= 0
                || Array.IndexOf(gearPages, gearController.selectedIndex.ToString()) >= 0);
            set => _visible = value;
        }
        public bool touchable { get => _touchable; set => _touchable = value; }
        public virtual bool enabled { get => _touchable && !grayed; set { grayed = !value; touchable = value; } }

        public virtual string text { get => null; set { } }
        public virtual string icon { get => null; set { } }
        internal virtual string DescribeText() => text;

        public GRoot root => GRoot.inst;
        public bool onStage
        {
            get { GObject o = this; while (o.parent != null) o = o.parent; return o == GRoot.inst; }
        }

        internal override EventDispatcher BubbleParent => parent != null ? parent : this == GRoot.inst ? Stage.inst : null;

        public EventListener onClick => GetListener("onClick");
        public EventListener onTouchBegin => GetListener("onTouchBegin");
        public EventListener onTouchMove => GetListener("onTouchMove");
        public EventListener onTouchEnd => GetListener("onTouchEnd");
        public EventListener onDragStart => GetListener("onDragStart");
        public EventListener onDragMove => GetListener("onDragMove");
        public EventListener onDragEnd => GetListener("onDragEnd");
        public EventListener onAddedToStage => GetListener("onAddedToStage");
        public EventListener onRemovedFromStage => GetListener("onRemovedFromStage");

        public GComponent asCom => this as GComponent;
        public GButton asButton => this as GButton;
        public GLoader asLoader => this as GLoader;
        public GTextField asTextField => this as GTextField;
        public GList asList => this as GList;

        protected virtual void HandlePositionChanged() { }
        protected virtual void HandleSizeChanged() { }
        protected virtual void HandleScaleChanged() { }

        public void Center()
        {
            GComponent r = parent ?? GRoot.inst;
            xy = new Vector2((int)((r.width - width) / 2), (int)((r.height - height) / 2));
        }

        public void MakeFullScreen() => SetSize(GRoot.inst.width, GRoot.inst.height);
        /// <summary>
        /// Does nothing here; FairyGUI marks the display tree for re-batching.
        /// </summary>
        public void InvalidateBatchingState() { }
        public void RequestFocus() => GRoot.inst.focus = this;
        public void RemoveFromParent() => parent?.RemoveChild(this);

        // Local point -> parent point: scale and rotate about the pivot, then move by xy.
        Vector2 ToParent(Vector2 p)
        {
            var pv = new Vector2(_pivotX * _width, _pivotY * _height);
            Vector2 d = new Vector2((p.x - pv.x) * _scale.x, (p.y - pv.y) * _scale.y);
            if (_rotation != 0)
            {
                double r = _rotation * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
                d = new Vector2((float)(d.x * c - d.y * s), (float)(d.x * s + d.y * c));
            }
            return xy + d + (_pivotAsAnchor ? Vector2.zero : pv);
        }

        Vector2 FromParent(Vector2 p)
        {
            var pv = new Vector2(_pivotX * _width, _pivotY * _height);
            Vector2 d = p - xy - (_pivotAsAnchor ? Vector2.zero : pv);
            if (_rotation != 0)
            {
                double r = -_rotation * Math.PI / 180, c = Math.Cos(r), s = Math.Sin(r);
                d = new Vector2((float)(d.x * c - d.y * s), (float)(d.x * s + d.y * c));
            }
            return new Vector2(_scale.x == 0 ? 0 : d.x / _scale.x, _scale.y == 0 ? 0 : d.y / _scale.y) + pv;
        }

        public Vector2 LocalToGlobal(Vector2 pt)
        {
            // The walk stops below GRoot, so GRoot's own scale and position are left out;
            // FairyGUI's global points are Stage coordinates and take them in.
            for (GObject o = this; o != null && o != GRoot.inst; o = o.parent) pt = o.ToParent(pt);
            return pt;
        }

        public Vector2 GlobalToLocal(Vector2 pt)
        {
            var chain = new System.Collections.Generic.List<GObject>();
            for (GObject o = this; o != null && o != GRoot.inst; o = o.parent) chain.Add(o);
            for (int i = chain.Count - 1; i >= 0; i--) pt = chain[i].FromParent(pt);
            return pt;
        }

        public Vector2 TransformPoint(Vector2 pt, GObject targetSpace)
        {
            Vector2 g = LocalToGlobal(pt);
            return targetSpace == null ? g : targetSpace.GlobalToLocal(g);
        }

        public Rect TransformRect(Rect rect, GObject targetSpace)
        {
            Vector2 a = TransformPoint(new Vector2(rect.x, rect.y), targetSpace);
            Vector2 b = TransformPoint(new Vector2(rect.x + rect.width, rect.y + rect.height), targetSpace);
            return Rect.MinMaxRect(Math.Min(a.x, b.x), Math.Min(a.y, b.y), Math.Max(a.x, b.x), Math.Max(a.y, b.y));
        }

        public GTweener TweenMove(Vector2 endValue, float duration) =>
            GTween.To(xy, endValue, duration, v => xy = v).SetTarget(this);
        public GTweener TweenMoveY(float endValue, float duration) =>
            GTween.To(new Vector2(0, y), new Vector2(0, endValue), duration, v => y = v.y).SetTarget(this);
        public GTweener TweenScale(Vector2 endValue, float duration) =>
            GTween.To(scale, endValue, duration, v => scale = v).SetTarget(this);
        public GTweener TweenFade(float endValue, float duration) =>
            GTween.To(new Vector2(alpha, 0), new Vector2(endValue, 0), duration, v => alpha = v.x).SetTarget(this);
        public GTweener TweenResize(Vector2 endValue, float duration) =>
            GTween.To(size, endValue, duration, v => size = v).SetTarget(this);

        public virtual void Dispose()
        {
            if (isDisposed) return;
            isDisposed = true;
            RemoveFromParent();
            GTween.Kill(this);
            RemoveEventListeners();
            displayObject.isDisposed = true;
        }
    }

    public class DisplayObject : EventDispatcher
    {
        public readonly GObject gOwner;
        public string sortingLayer;
        public bool isDisposed { get; internal set; }
        GameObject _go;
        NGraphics _painting;

        public DisplayObject(GObject owner) { gOwner = owner; }
        public Transform cachedTransform => (_go ??= new GameObject(gOwner != null ? gOwner.name : "Stage")).transform;
        public float width => gOwner != null ? gOwner.width : GRoot.inst.width;
        public float height => gOwner != null ? gOwner.height : GRoot.inst.height;
        public NGraphics paintingGraphics => _painting;
        public EventListener onTouchBegin => GetListener("onTouchBegin");

        /// <summary>
        /// Builds a blank render texture of the object's size and ignores margin and requestor;
        /// FairyGUI renders the object into its texture.
        /// </summary>
        public void EnterPaintingMode(int requestorId, Margin? margin) =>
            _painting = new NGraphics { texture = new NTexture(new RenderTexture(Math.Max(1, (int)width), Math.Max(1, (int)height), 24), new Rect(0, 0, width, height)) };
        /// <summary>
        /// One call ends painting mode for all requestors; FairyGUI keeps it on until each
        /// requestor that entered has left.
        /// </summary>
        public void LeavePaintingMode(int requestorId) => _painting = null;
    }

    public class Container : DisplayObject
    {
        public Container(GObject owner) : base(owner) { }
    }

    public class Stage : Container
    {
        static Stage _inst;
        public static Stage inst { get { StageEngine.Check(); return _inst ??= new Stage(); } }
        Stage() : base(null) { }
        internal static void Drop() => _inst = null;
    }

    public struct Margin
    {
        public int left, right, top, bottom;
    }

    public class NGraphics
    {
        public static string sortingLayer = "Default";
        public NTexture texture;
    }

    public class NTexture
    {
        public Texture nativeTexture { get; }
        public Rect region;
        public NTexture(Texture texture, Rect region) { nativeTexture = texture; this.region = region; }
    }

    public class NAudioClip
    {
        public AudioClip nativeClip;
        public NAudioClip(AudioClip audioClip) { nativeClip = audioClip; }
    }

    public class GoWrapper : DisplayObject
    {
        public bool supportStencil;
        public GameObject wrapTarget { get; private set; }
        public GoWrapper(GameObject go) : base(null) { wrapTarget = go; }
        /// <summary>
        /// cloneMaterial is ignored; FairyGUI copies the target's materials when it is true.
        /// </summary>
        public void SetWrapTarget(GameObject target, bool cloneMaterial) => wrapTarget = target;
    }
}
