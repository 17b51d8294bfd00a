using System.Collections.Generic;
using FairyGUI;
using UnityEngine;

/// <summary>
/// Two-finger zoom of the world map, written as FairyGUI's PinchGesture is used (host, onBegin,
/// onAction, onEnd, scale, delta) plus the two fingers p1 and p2 in the host's space. scale is the
/// finger distance over the distance at the start; delta its change since the last onAction.
/// </summary>
public class WorldMapPinchGesture : EventDispatcher
{
    public GObject host { get; private set; }
    public EventListener onBegin { get; private set; }
    public EventListener onEnd { get; private set; }
    public EventListener onAction { get; private set; }
    public Vector2 p1;
    public Vector2 p2;
    public float scale;
    public float delta;

    private readonly Dictionary<int, Vector2> _touches = new Dictionary<int, Vector2>();
    private bool _started;
    private float _startDistance;

    public WorldMapPinchGesture(GObject host)
    {
        this.host = host;
        onBegin = new EventListener(this, "onPinchBegin");
        onEnd = new EventListener(this, "onPinchEnd");
        onAction = new EventListener(this, "onPinchAction");
        Enable(true);
    }

    public void Dispose()
    {
        Enable(false);
        host = null;
    }

    public void Enable(bool value)
    {
        host.onTouchBegin.Remove(onTouchBegin);
        host.onTouchMove.Remove(onTouchMove);
        host.onTouchEnd.Remove(onTouchEnd);
        _touches.Clear();
        _started = false;
        if (value)
        {
            host.onTouchBegin.Add(onTouchBegin);
            host.onTouchMove.Add(onTouchMove);
            host.onTouchEnd.Add(onTouchEnd);
        }
    }

    // Returns the finger distance in stage space and sets p1 and p2.
    private float updatePoints()
    {
        List<Vector2> points = new List<Vector2>(_touches.Values);
        p1 = host.GlobalToLocal(points[0]);
        p2 = host.GlobalToLocal(points[1]);
        return Vector2.Distance(points[0], points[1]);
    }

    private void onTouchBegin(EventContext context)
    {
        _touches[context.inputEvent.touchId] = context.inputEvent.position;
        if (_touches.Count == 2)
        {
            _startDistance = Mathf.Max(updatePoints(), 1);
            scale = 1;
            delta = 0;
            _started = true;
            onBegin.Call();
        }
    }

    private void onTouchMove(EventContext context)
    {
        int touchId = context.inputEvent.touchId;
        if (!_touches.ContainsKey(touchId))
        {
            return;
        }
        _touches[touchId] = context.inputEvent.position;
        if (!_started || _touches.Count != 2)
        {
            return;
        }
        float newScale = updatePoints() / _startDistance;
        delta = newScale - scale;
        scale = newScale;
        onAction.Call();
    }

    private void onTouchEnd(EventContext context)
    {
        _touches.Remove(context.inputEvent.touchId);
        if (_started)
        {
            _started = false;
            onEnd.Call();
        }
    }
}
