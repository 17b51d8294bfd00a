// Stand-in for DOTween (DG.Tweening): tweens and sequences run their duration on the engine clock,
// set their values and fire their callbacks; driven each frame by a DontDestroyOnLoad MonoBehaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();
    public enum Ease { Linear, InSine, InExpo, OutQuad }
    public enum LogBehaviour { Verbose, ErrorsOnly }

    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public abstract class Tween
    {
        internal float duration, position;
        internal int loops = 1, completedLoops;
        internal bool autoKill = true, started, complete, killed, nested;
        internal Ease ease = Ease.OutQuad;
        internal object target;
        internal TweenCallback onStart, onUpdate, onComplete;

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * loops;

        // Moves the tween to 'to' seconds from its start (loops included).
        internal void Goto(float to)
        {
            if (complete || killed) return;
            if (!started) { started = true; onStart?.Invoke(); }
            position = Math.Min(to, FullDuration);
            while (!complete)
            {
                float loopEnd = (completedLoops + 1) * duration;
                if (position < loopEnd) { Render(position - completedLoops * duration); break; }
                Render(duration);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops) { complete = true; break; }
                Restart();
                if (duration <= 0) break;
            }
            if (killed) return;
            onUpdate?.Invoke();
            if (complete) onComplete?.Invoke();
        }

        internal void Rewind()
        {
            position = 0; completedLoops = 0; complete = false;
            Restart();
            if (started) Render(0);
        }

        internal abstract void Render(float time);
        internal virtual void Restart() { }
    }

    public abstract class Tweener : Tween
    {
        internal float Eased(float time)
        {
            float t = duration <= 0 ? 1 : Math.Clamp(time / duration, 0f, 1f);
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                default: return t * (2 - t);
            }
        }
    }

    internal class ValueTweener<T> : Tweener
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly T endValue;
        readonly Func<T, T, float, T> lerp;
        T startValue;
        bool captured;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.endValue = endValue; this.duration = duration; this.lerp = lerp;
        }

        internal override void Render(float time)
        {
            if (!captured) { startValue = getter(); captured = true; }
            setter(lerp(startValue, endValue, Eased(time)));
        }
    }

    public sealed class Sequence : Tween
    {
        class Item { public float at; public Tween tween; public TweenCallback callback; }
        readonly List<Item> items = new List<Item>();
        float lastTime = -1, lastStart;

        internal void Add(float at, Tween tween, TweenCallback callback)
        {
            if (tween != null) { DOTween.active.Remove(tween); tween.nested = true; duration = Math.Max(duration, at + tween.FullDuration); }
            items.Add(new Item { at = at, tween = tween, callback = callback });
        }

        internal void AppendAt(Tween tween) { lastStart = duration; Add(duration, tween, null); }
        internal void JoinAt(Tween tween) => Add(lastStart, tween, null);
        internal void Interval(float interval) { duration += interval; }

        /// <summary>
        /// A sequence's own ease is not applied here, so the timeline runs linearly; DOTween eases
        /// a whole sequence as one timeline.
        /// </summary>
        internal override void Render(float time)
        {
            foreach (var item in items.ToArray())
            {
                if (killed) break;
                if (item.callback != null)
                {
                    if (item.at > lastTime && item.at <= time) item.callback();
                }
                else if (time >= item.at && lastTime < item.at + item.tween.FullDuration && !item.tween.killed)
                    item.tween.Goto(time - item.at);
            }
            lastTime = time;
        }

        internal override void Restart()
        {
            lastTime = -1;
            for (int i = items.Count - 1; i >= 0; i--) items[i].tween?.Rewind();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        static Driver driver;

        class Driver : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in active.ToArray())
                {
                    if (t.killed || t.nested || t.complete && !t.autoKill) continue;
                    try { t.Goto(t.position + Time.deltaTime); }
                    catch (Exception e) { Debug.LogException(e); t.Kill(); }
                    if (t.complete && t.autoKill) t.Kill();
                }
            }
        }

        /// <summary>
        /// All three arguments are ignored here; DOTween applies them as its recycling, safe-mode
        /// and logging settings.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureDriver();
            return new Settings();
        }

        class Settings : IDOTweenInit
        {
            /// <summary>
            /// Does nothing here; DOTween sets its maximum tweener and sequence capacity from these
            /// numbers.
            /// </summary>
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity) => this;
        }

        static void EnsureDriver()
        {
            // After the engine is reset the old driver object is gone from the scene list: start anew.
            if (driver != null && GameObject.Find("[DOTween]") == driver.gameObject) return;
            active.Clear();
            var go = new GameObject("[DOTween]");
            UnityEngine.Object.DontDestroyOnLoad(go);
            driver = go.AddComponent<Driver>();
        }

        internal static T Start<T>(T tween) where T : Tween
        {
            EnsureDriver();
            active.Add(tween);
            return tween;
        }

        public static Sequence Sequence() => Start(new Sequence());

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Start(new ValueTweener<float>(getter, setter, endValue, duration, Mathf.LerpUnclamped));
        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
            => Start(new ValueTweener<Vector2>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Start(new ValueTweener<Vector3>(getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));

        public static int Kill(object targetOrId, bool complete = false)
        {
            var hits = active.FindAll(t => Equals(t.target, targetOrId));
            foreach (var t in hits) t.Kill(complete);
            return hits.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.AppendAt(t); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.JoinAt(t); return s; }
        public static Sequence AppendInterval(this Sequence s, float interval) { s.Interval(interval); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.duration, null, callback); return s; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween { t.autoKill = autoKillOnCompletion; return t; }
    }

    public static class TweenExtensions
    {
        public static float Duration(this Tween t, bool includeLoops = true) => includeLoops ? t.FullDuration : t.duration;

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t.killed) return;
            if (complete && !t.complete && t.loops >= 0) t.Goto(t.FullDuration);
            t.killed = true;
            DOTween.active.Remove(t);
        }
    }
}
