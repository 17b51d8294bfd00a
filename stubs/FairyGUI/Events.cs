// Stands in for FairyGUI's events: EventDispatcher, EventListener, EventContext, and the touch a host makes.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public delegate void EventCallback0();
    public delegate void EventCallback1(EventContext context);

    public class EventDispatcher
    {
        Dictionary<string, EventListener> _listeners;

        internal EventListener GetListener(string type)
        {
            if (_listeners == null) _listeners = new Dictionary<string, EventListener>();
            if (!_listeners.TryGetValue(type, out var l)) _listeners[type] = l = new EventListener(this, type);
            return l;
        }

        internal EventListener PeekListener(string type) =>
            _listeners != null && _listeners.TryGetValue(type, out var l) ? l : null;

        internal virtual EventDispatcher BubbleParent => null;

        internal void RemoveEventListeners() => _listeners = null;

        internal void DispatchEvent(string type, object data)
        {
            var l = PeekListener(type);
            if (l == null) return;
            var ctx = new EventContext { type = type, sender = this, initiator = this, data = data };
            l.Invoke(ctx, true);
            if (!ctx._stopsPropagation) l.Invoke(ctx, false);
        }

        // Capture callbacks run from the root down to the target, then the others from the target up.
        internal void BubbleEvent(string type, object data)
        {
            var chain = new List<EventDispatcher>();
            for (EventDispatcher d = this; d != null; d = d.BubbleParent) chain.Add(d);
            var ctx = new EventContext { type = type, initiator = this, data = data, inputEvent = new InputEvent() };
            // The touch point is the object's centre in global space; FairyGUI reports where the
            // touch really is.
            if (this is GObject g) ctx.inputEvent.position = g.LocalToGlobal(g.size / 2);
            for (int i = chain.Count - 1; i >= 0; i--)
            {
                var l = chain[i].PeekListener(type);
                if (l == null) continue;
                ctx.sender = chain[i];
                l.Invoke(ctx, true);
            }
            if (!ctx._stopsPropagation)
                foreach (var d in chain)
                {
                    var l = d.PeekListener(type);
                    if (l == null) continue;
                    ctx.sender = d;
                    l.Invoke(ctx, false);
                    if (ctx._stopsPropagation) break;
                }
        }
    }

    public class EventListener
    {
        public readonly EventDispatcher owner;
        public readonly string type;
        readonly List<Delegate> _callbacks = new List<Delegate>();
        readonly List<EventCallback1> _captures = new List<EventCallback1>();

        public EventListener(EventDispatcher owner, string type) { this.owner = owner; this.type = type; }

        public void Add(EventCallback0 callback) { _callbacks.Remove(callback); _callbacks.Add(callback); }
        public void Add(EventCallback1 callback) { _callbacks.Remove(callback); _callbacks.Add(callback); }
        public void Remove(EventCallback0 callback) => _callbacks.Remove(callback);
        public void Remove(EventCallback1 callback) => _callbacks.Remove(callback);
        public void AddCapture(EventCallback1 callback) { _captures.Remove(callback); _captures.Add(callback); }
        public void RemoveCapture(EventCallback1 callback) => _captures.Remove(callback);
        public void Clear() { _callbacks.Clear(); _captures.Clear(); }
        public void Call() => owner.DispatchEvent(type, null);
        public void Call(object data) => owner.DispatchEvent(type, data);

        internal void Invoke(EventContext ctx, bool capture)
        {
            if (capture)
            {
                foreach (var c in _captures.ToArray()) c(ctx);
                return;
            }
            // Both callback kinds run together in the order they were added; FairyGUI runs every
            // EventCallback1 before any EventCallback0.
            foreach (var d in _callbacks.ToArray())
            {
                if (d is EventCallback1 c1) c1(ctx);
                else ((EventCallback0)d)();
            }
        }
    }

    public class InputEvent
    {
        public Vector2 position;
        public int touchId;
    }

    public class EventContext
    {
        public string type;
        public EventDispatcher sender { get; internal set; }
        public object initiator { get; internal set; }
        public object data;
        public InputEvent inputEvent { get; internal set; }
        internal bool _stopsPropagation;

        public void StopPropagation() => _stopsPropagation = true;
    }

    // The host's finger: a tap or a drag on an object, its events bubbling up to GRoot and the Stage.
    internal static class TouchSim
    {
        public static void Tap(GObject obj)
        {
            GRoot.inst.ClosePopupsOutside(obj);
            obj.BubbleEvent("onTouchBegin", null);
            obj.BubbleEvent("onTouchEnd", null);
            if (!obj.isDisposed) obj.BubbleEvent("onClick", null);
        }

        public static void Drag(GObject obj, Vector2 pos)
        {
            GRoot.inst.ClosePopupsOutside(obj);
            obj.BubbleEvent("onTouchBegin", null);
            obj.DispatchEvent("onDragStart", null);
            obj.xy = pos;
            obj.BubbleEvent("onTouchMove", null);
            obj.DispatchEvent("onDragMove", null);
            obj.BubbleEvent("onTouchEnd", null);
            obj.DispatchEvent("onDragEnd", null);
        }
    }
}
