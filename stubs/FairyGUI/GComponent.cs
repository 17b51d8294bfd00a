// Stands in for FairyGUI's GComponent, Controller, Transition and ScrollPane.
using System;
using System.Collections.Generic;
using FairyGUI.Utils;
using UnityEngine;

namespace FairyGUI
{
    public class GComponent : GObject
    {
        internal readonly List<GObject> _children = new List<GObject>();
        internal readonly List<Controller> _controllers = new List<Controller>();
        internal readonly List<Transition> _transitions = new List<Transition>();
        internal XML _xml;

        public GComponent() { displayObject = new Container(this); }

        public Container container => (Container)displayObject;
        public ScrollPane scrollPane { get; internal set; }
        public int numChildren => _children.Count;
        /// <summary>
        /// Equals height here; FairyGUI takes off the top and bottom margins, or asks the scroll
        /// pane when there is one.
        /// </summary>
        public float viewHeight => height;

        public GObject AddChild(GObject child) => AddChildAt(child, child.parent == this ? _children.Count - 1 : _children.Count);

        /// <summary>
        /// An index outside 0..count is clamped into place here rather than rejected; FairyGUI
        /// throws for an invalid child index.
        /// </summary>
        public virtual GObject AddChildAt(GObject child, int index)
        {
            if (child.parent == this)
            {
                SetChildIndex(child, index);
                return child;
            }
            child.parent?.RemoveChild(child);
            _children.Insert(SortedIndex(child, index), child);
            child.parent = this;
            if (onStage) NotifyStage(child, "onAddedToStage");
            return child;
        }

        public GObject RemoveChild(GObject child) => RemoveChild(child, false);

        public GObject RemoveChild(GObject child, bool dispose)
        {
            int i = _children.IndexOf(child);
            if (i >= 0) RemoveChildAt(i, dispose);
            return child;
        }

        public virtual GObject RemoveChildAt(int index, bool dispose)
        {
            GObject child = _children[index];
            bool wasOnStage = onStage;
            _children.RemoveAt(index);
            child.parent = null;
            if (wasOnStage) NotifyStage(child, "onRemovedFromStage");
            if (dispose) child.Dispose();
            return child;
        }

        public void RemoveChildren()
        {
            while (_children.Count > 0) RemoveChildAt(_children.Count - 1, false);
        }

        static void NotifyStage(GObject obj, string type)
        {
            obj.DispatchEvent(type, null);
            if (obj is GComponent com)
                foreach (GObject c in com._children.ToArray()) NotifyStage(c, type);
        }

        public void SetChildIndex(GObject child, int index)
        {
            int old = _children.IndexOf(child);
            if (old < 0) throw new ArgumentException("Not a child of this container");
            _children.RemoveAt(old);
            _children.Insert(SortedIndex(child, index), child);
        }

        // Children stay ordered by sortingOrder; among equal orders the index asked for holds.
        int SortedIndex(GObject child, int index)
        {
            int lo = 0, hi = 0;
            foreach (GObject c in _children)
            {
                if (c.sortingOrder < child.sortingOrder) lo++;
                if (c.sortingOrder <= child.sortingOrder) hi++;
            }
            return Math.Max(lo, Math.Min(index, hi));
        }

        public GObject GetChild(string name) => _children.Find(c => c.name == name);
        public GObject GetChildAt(int index) => _children[index];
        public int GetChildIndex(GObject child) => _children.IndexOf(child);
        public GObject[] GetChildren() => _children.ToArray();

        public Controller GetController(string name) => _controllers.Find(c => c.name == name);
        public Controller GetControllerAt(int index) => _controllers[index];
        public Transition GetTransition(string name) => _transitions.Find(t => t.name == name);
        public Transition GetTransitionAt(int index) => _transitions[index];

        public void AddController(Controller controller)
        {
            controller.parent = this;
            _controllers.Add(controller);
        }

        // The layout loader has built the children, controllers and transitions; the class now takes them.
        public virtual void ConstructFromResource() => ConstructFromXML(_xml);
        public virtual void ConstructFromXML(XML xml) { }
        internal virtual void ConstructExtension(XML xml) { }

        protected virtual void OnUpdate() { }

        internal void UpdateTree()
        {
            OnUpdate();
            foreach (GObject c in _children.ToArray())
                if (c.visible && c is GComponent com && com.parent == this) com.UpdateTree();
        }

        public override void Dispose()
        {
            if (isDisposed) return;
            foreach (Transition t in _transitions) t.Stop(false, false);
            for (int i = _children.Count - 1; i >= 0; i--)
            {
                GObject c = _children[i];
                c.parent = null;
                c.Dispose();
            }
            _children.Clear();
            base.Dispose();
        }
    }

    public class Controller : EventDispatcher
    {
        public string name;
        public GComponent parent { get; internal set; }
        internal readonly List<string> pageNames = new List<string>();
        int _selectedIndex = -1;

        public EventListener onChanged => GetListener("onChanged");

        public int selectedIndex
        {
            get => _selectedIndex;
            set
            {
                if (value == _selectedIndex) return;
                if (value > pageNames.Count - 1) throw new IndexOutOfRangeException("" + value);
                _selectedIndex = value;
                onChanged.Call();
            }
        }

        public string selectedPage
        {
            get => _selectedIndex < 0 ? null : pageNames[_selectedIndex];
            set { int i = pageNames.IndexOf(value); selectedIndex = i < 0 ? 0 : i; }
        }

        public bool HasPage(string aName) => pageNames.Contains(aName);

        internal void SetPages(IEnumerable<string> names, int selected)
        {
            pageNames.AddRange(names);
            _selectedIndex = pageNames.Count > 0 ? Math.Min(Math.Max(selected, 0), pageNames.Count - 1) : -1;
        }
    }

    public delegate void PlayCompleteCallback();
    public delegate void TransitionHook();

    // No timeline: a play calls its hooks in layout order, then its callback, on the next frame (after its delay).
    public class Transition
    {
        public string name;
        public GComponent owner { get; internal set; }
        public bool invalidateBatchingEveryFrame;
        internal readonly List<string> hookLabels = new List<string>();
        readonly Dictionary<string, TransitionHook> _hooks = new Dictionary<string, TransitionHook>();
        PlayCompleteCallback _onComplete;
        int _times;
        TimerCallback _run;

        public Transition(GComponent owner) { this.owner = owner; _run = Run; }

        public bool playing { get; private set; }

        public void Play() => Play(1, 0, null);
        public void Play(PlayCompleteCallback onComplete) => Play(1, 0, onComplete);

        public void Play(int times, float delay, PlayCompleteCallback onComplete = null)
        {
            Stop(true, true);
            playing = true;
            _times = times;
            _onComplete = onComplete;
            if (delay > 0) Timers.inst.Add(delay, 1, _run);
            else Timers.inst.CallLater(_run);
        }

        void Run(object param)
        {
            if (!playing) return;
            for (int n = 0; n < Math.Max(1, _times); n++)
                foreach (string label in hookLabels)
                    if (_hooks.TryGetValue(label, out var hook) && hook != null && playing) hook();
            if (_times < 0 || !playing) return;
            playing = false;
            var cb = _onComplete;
            _onComplete = null;
            cb?.Invoke();
        }

        public void SetHook(string label, TransitionHook callback) => _hooks[label] = callback;

        public void Stop() => Stop(true, false);

        /// <summary>
        /// setToComplete is ignored here, as nothing is animated; FairyGUI moves the transition's
        /// properties to their end values when it is true.
        /// </summary>
        public void Stop(bool setToComplete, bool processCallback)
        {
            if (!playing) return;
            playing = false;
            Timers.inst.Remove(_run);
            var cb = _onComplete;
            _onComplete = null;
            if (processCallback) cb?.Invoke();
        }
    }

    public class ScrollPane : EventDispatcher
    {
        public readonly GComponent owner;
        float _posY;
        public bool touchEffect = true;

        public ScrollPane(GComponent owner) { this.owner = owner; }

        public EventListener onScroll => GetListener("onScroll");
        public float viewHeight => owner.height;

        public float contentHeight
        {
            get { float h = 0; foreach (GObject c in owner._children) h = Math.Max(h, c.y + c.height); return h; }
        }

        public float posY { get => _posY; set => SetPosY(value, false); }

        /// <summary>
        /// ani is ignored, so the position changes at once; FairyGUI scrolls there with an
        /// animation when ani is true.
        /// </summary>
        public void SetPosY(float value, bool ani)
        {
            value = Mathf.Clamp(value, 0, Math.Max(0, contentHeight - viewHeight));
            if (value == _posY) return;
            _posY = value;
            onScroll.Call();
        }

        public void ScrollToView(GObject obj)
        {
            if (obj.y < _posY) SetPosY(obj.y, false);
            else if (obj.y + obj.height > _posY + viewHeight) SetPosY(obj.y + obj.height - viewHeight, false);
        }
    }
}
