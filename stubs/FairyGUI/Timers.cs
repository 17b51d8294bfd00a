// Stands in for FairyGUI's Timers and GTween/GTweener, driven each frame by a MonoBehaviour on a
// DontDestroyOnLoad GameObject (the library's stage engine). Tweens run their duration on the engine clock.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FairyGUI
{
    public class StageEngine : MonoBehaviour
    {
        static StageEngine _driver;
        static int _checkedFrame = -1;

        // After EngineLoop.Reset (the driver is gone) the UI, timers and tweens of the old run are dropped.
        internal static void Check()
        {
            if (_driver != null && Time.frameCount == _checkedFrame) return;
            _checkedFrame = Time.frameCount;
            if (_driver != null && EngineLoop.behaviours.Contains(_driver)) return;
            GRoot.Drop(); Stage.Drop(); Timers.Drop(); GTween.Drop();
            var go = new GameObject("[FairyGUI.StageEngine]");
            DontDestroyOnLoad(go);
            _driver = go.AddComponent<StageEngine>();
        }

        void Update()
        {
            if (_driver != this) return;
            Timers.inst.Update();
            GTween.Update(Time.deltaTime);
            GRoot.inst.UpdateTree();
        }
    }

    public delegate void TimerCallback(object param);

    public class Timers
    {
        class Item { public float interval, elapsed; public int repeat, frame; public TimerCallback callback; public object param; }

        static Timers _inst;
        public static Timers inst { get { StageEngine.Check(); return _inst ??= new Timers(); } }
        internal static void Drop() => _inst = null;

        readonly List<Item> _items = new List<Item>();

        public void Add(float interval, int repeat, TimerCallback callback) => Add(interval, repeat, callback, null);

        public void Add(float interval, int repeat, TimerCallback callback, object callbackParam)
        {
            Item item = _items.Find(i => i.callback == callback);
            if (item == null) _items.Add(item = new Item { callback = callback });
            item.interval = interval; item.repeat = repeat; item.param = callbackParam;
            item.elapsed = 0; item.frame = Time.frameCount;
        }

        public void CallLater(TimerCallback callback) => Add(0, 1, callback, null);
        public void AddUpdate(TimerCallback callback) => Add(0, 0, callback, null);
        public bool Exists(TimerCallback callback) => _items.Exists(i => i.callback == callback);
        public void Remove(TimerCallback callback) => _items.RemoveAll(i => i.callback == callback);

        internal void Update()
        {
            foreach (Item item in _items.ToArray())
            {
                if (item.frame >= Time.frameCount || !_items.Contains(item)) continue;
                item.elapsed += Time.deltaTime;
                if (item.elapsed < item.interval) continue;
                item.elapsed = item.interval > 0 ? item.elapsed % item.interval : 0;
                if (item.repeat > 0 && --item.repeat == 0) _items.Remove(item);
                item.callback(item.param);
            }
        }
    }

    /// <summary>
    /// This stub has fewer ease types than FairyGUI, which also has kinds such as ExpoIn, CircOut,
    /// Elastic and Bounce. Here QuadOut and any value without its own case in Ease use the default
    /// quad-out curve.
    /// </summary>
    public enum EaseType { Linear, SineIn, SineOut, SineInOut, QuadIn, QuadOut, QuadInOut, CubicOut, QuartOut, QuintOut, BackOut }

    public delegate void GTweenCallback();
    public delegate void GTweenCallback1(GTweener tweener);

    public static class GTween
    {
        public static bool catchCallbackExceptions;
        static List<GTweener> _active = new List<GTweener>();
        internal static void Drop() => _active = new List<GTweener>();

        /// <summary>
        /// Unlike FairyGUI's GTween.To, which takes no apply action and has overloads for float,
        /// Vector3, Color and more, this stub tweens only Vector2. Each eased value is pushed
        /// through apply as well as being readable on the tweener.
        /// </summary>
        public static GTweener To(Vector2 startValue, Vector2 endValue, float duration, Action<Vector2> apply)
        {
            StageEngine.Check();
            var t = new GTweener(startValue, endValue, duration, apply);
            _active.Add(t);
            return t;
        }

        public static void Kill(object target)
        {
            foreach (GTweener t in _active.ToArray()) if (t.target == target) t.Kill(false);
        }

        internal static void Update(float dt)
        {
            foreach (GTweener t in _active.ToArray())
                if (t._killed || t.Step(dt)) _active.Remove(t);
        }

        internal static void Invoke(Action a)
        {
            if (!catchCallbackExceptions) { a(); return; }
            try { a(); } catch (Exception e) { Debug.LogWarning("FairyGUI: error in tween callback: " + e); }
        }
    }

    public class GTweener
    {
        readonly Vector2 _start, _end;
        readonly float _duration;
        readonly Action<Vector2> _apply;
        float _delay, _elapsed;
        EaseType _ease = EaseType.QuadOut;
        GTweenCallback _onComplete;
        GTweenCallback1 _onComplete1, _onUpdate1;
        internal bool _killed;
        public object target { get; private set; }
        public Vector2 value { get; private set; }
        public bool completed { get; private set; }

        internal GTweener(Vector2 start, Vector2 end, float duration, Action<Vector2> apply)
        {
            _start = start; _end = end; _duration = duration; _apply = apply; value = start;
        }

        public GTweener SetDelay(float value) { _delay = value; return this; }
        public GTweener SetEase(EaseType value) { _ease = value; return this; }
        public GTweener SetTarget(object value) { target = value; return this; }
        public GTweener OnComplete(GTweenCallback callback) { _onComplete = callback; return this; }
        public GTweener OnComplete(GTweenCallback1 callback) { _onComplete1 = callback; return this; }
        public GTweener OnUpdate(GTweenCallback1 callback) { _onUpdate1 = callback; return this; }

        public void Kill(bool complete)
        {
            if (_killed) return;
            if (complete && !completed) Finish();
            _killed = true;
        }

        internal bool Step(float dt)
        {
            if (_delay > 0)
            {
                _delay -= dt;
                if (_delay > 0) return false;
                dt = -_delay;
            }
            _elapsed += dt;
            float t = _duration <= 0 ? 1 : Math.Min(1, _elapsed / _duration);
            if (t >= 1) { Finish(); return true; }
            value = _start + (_end - _start) * Ease(t);
            _apply?.Invoke(value);
            if (_onUpdate1 != null) GTween.Invoke(() => _onUpdate1(this));
            return false;
        }

        void Finish()
        {
            completed = true;
            _killed = true;
            value = _end;
            _apply?.Invoke(_end);
            if (_onUpdate1 != null) GTween.Invoke(() => _onUpdate1(this));
            if (_onComplete1 != null) GTween.Invoke(() => _onComplete1(this));
            if (_onComplete != null) GTween.Invoke(() => _onComplete());
        }

        float Ease(float t)
        {
            switch (_ease)
            {
                case EaseType.Linear: return t;
                case EaseType.SineIn: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case EaseType.SineOut: return (float)Math.Sin(t * Math.PI / 2);
                case EaseType.SineInOut: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case EaseType.QuadIn: return t * t;
                case EaseType.QuadInOut: return t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t);
                case EaseType.CubicOut: return 1 - (float)Math.Pow(1 - t, 3);
                case EaseType.QuartOut: return 1 - (float)Math.Pow(1 - t, 4);
                case EaseType.QuintOut: return 1 - (float)Math.Pow(1 - t, 5);
                case EaseType.BackOut: { float s = 1.70158f, u = t - 1; return u * u * ((s + 1) * u + s) + 1; }
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }
}
