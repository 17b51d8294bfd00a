// Stand-in for the Spine runtime (Spine): skeleton data read from a small Spine-style JSON (bones with
// x/y, animations with their event timelines), bones, and an AnimationState that plays each animation
// on the engine clock, firing its events in order, then Complete (and End). No drawing.
using System;
using System.Collections.Generic;
using System.Text.Json;

namespace Spine
{
    public class Event
    {
        public string Name { get; }
        public float Time { get; }
        public Event(float time, string name) { Time = time; Name = name; }
        public override string ToString() => Name;
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; internal set; }
        internal readonly List<Event> events = new List<Event>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
    }

    public class SkeletonData
    {
        // Art is not drawn here: an animation lasts this long unless its events go later.
        public const float DefaultDuration = 1f;
        internal readonly List<(string name, string parent, float x, float y)> bones = new List<(string, string, float, float)>();
        readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();

        public Animation FindAnimation(string name) => animations.TryGetValue(name, out var a) ? a : null;

        // {"bones":[{"name":"food1","parent":"root","x":0,"y":0}], "animations":{"ui1":{"events":[{"time":0.5,"name":"merge"}]}}}
        public static SkeletonData FromJson(string json, float scale)
        {
            var data = new SkeletonData();
            if (string.IsNullOrEmpty(json)) return data;
            using var doc = JsonDocument.Parse(json);
            var root = doc.RootElement;
            float Num(JsonElement e, string key) => e.TryGetProperty(key, out var v) ? v.GetSingle() : 0f;
            if (root.TryGetProperty("bones", out var bones))
                foreach (var b in bones.EnumerateArray())
                    data.bones.Add((b.GetProperty("name").GetString(), b.TryGetProperty("parent", out var p) ? p.GetString() : null, Num(b, "x") * scale, Num(b, "y") * scale));
            if (root.TryGetProperty("animations", out var anims))
                foreach (var a in anims.EnumerateObject())
                {
                    var anim = new Animation(a.Name, DefaultDuration);
                    if (a.Value.TryGetProperty("events", out var events))
                        foreach (var e in events.EnumerateArray())
                            anim.events.Add(new Event(Num(e, "time"), e.GetProperty("name").GetString()));
                    anim.events.Sort((x, y) => x.Time.CompareTo(y.Time));
                    foreach (var e in anim.events) anim.Duration = Math.Max(anim.Duration, e.Time);
                    data.animations[a.Name] = anim;
                }
            return data;
        }
    }

    public class Bone
    {
        public string Name { get; }
        public Bone Parent { get; }
        internal float x, y;
        public float WorldX { get; private set; }
        public float WorldY { get; private set; }
        internal Bone(string name, Bone parent) { Name = name; Parent = parent; }
        /// <summary>
        /// Only the bone's translation is added to the parent's world position here. The Spine
        /// runtime also applies rotation, scale and shear when it computes world transforms.
        /// </summary>
        internal void UpdateWorldTransform() { WorldX = (Parent?.WorldX ?? 0) + x; WorldY = (Parent?.WorldY ?? 0) + y; }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        readonly List<Bone> bones = new List<Bone>();
        public float A { get; set; } = 1f;

        public Skeleton(SkeletonData data)
        {
            Data = data;
            foreach (var b in data.bones) bones.Add(new Bone(b.name, FindBone(b.parent)));
            SetToSetupPose();
        }

        public Bone FindBone(string boneName) => bones.Find(b => b.Name == boneName);

        public void SetToSetupPose()
        {
            for (int i = 0; i < bones.Count; i++) { bones[i].x = Data.bones[i].x; bones[i].y = Data.bones[i].y; bones[i].UpdateWorldTransform(); }
        }
    }

    public class TrackEntry
    {
        public Animation Animation { get; internal set; }
        public int TrackIndex { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; internal set; }
        public bool IsComplete { get; internal set; }
        internal float animTime;
        internal bool started, done;
        internal TrackEntry next;
        public event AnimationState.TrackEntryDelegate Start, End, Complete;
        public event AnimationState.TrackEntryEventDelegate Event;
        internal void OnStart() => Start?.Invoke(this);
        internal void OnEnd() => End?.Invoke(this);
        internal void OnComplete() => Complete?.Invoke(this);
        internal void OnEvent(Spine.Event e) => Event?.Invoke(this, e);
        public override string ToString() => Animation?.Name ?? "<none>";
    }

    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);
        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);
        /// <summary>
        /// Only Start, End, Complete and Event exist here. Spine's AnimationState also raises
        /// Interrupt and Dispose, which this stub never has.
        /// </summary>
        public event TrackEntryDelegate Start, End, Complete;
        public event TrackEntryEventDelegate Event;

        readonly SkeletonData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public AnimationState(SkeletonData data) { this.data = data; }

        TrackEntry NewEntry(int trackIndex, string animationName, bool loop)
        {
            // No art is loaded for an animation the data does not list: it still plays its fixed duration.
            var anim = data.FindAnimation(animationName) ?? new Animation(animationName, SkeletonData.DefaultDuration);
            while (tracks.Count <= trackIndex) tracks.Add(null);
            return new TrackEntry { Animation = anim, TrackIndex = trackIndex, Loop = loop };
        }

        public TrackEntry GetCurrent(int trackIndex) => trackIndex < tracks.Count ? tracks[trackIndex] : null;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            var old = tracks[trackIndex];
            tracks[trackIndex] = entry;
            if (old != null) Ended(old);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            var entry = NewEntry(trackIndex, animationName, loop);
            entry.Delay = delay;
            var last = tracks[trackIndex];
            if (last == null) { tracks[trackIndex] = entry; return entry; }
            while (last.next != null) last = last.next;
            last.next = entry;
            return entry;
        }

        public void ClearTrack(int trackIndex)
        {
            var e = GetCurrent(trackIndex);
            if (e == null) return;
            tracks[trackIndex] = null;
            Ended(e);
        }

        public void ClearTracks()
        {
            for (int i = 0; i < tracks.Count; i++) ClearTrack(i);
        }

        void Ended(TrackEntry e) { e.OnEnd(); End?.Invoke(e); }

        /// <summary>
        /// Events fire during Update in this stub, and there is no Apply. In Spine, Apply is where
        /// timeline events fire and the skeleton is posed from the current entries.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                var e = tracks[i];
                if (e == null) continue;
                float dt = delta;
                if (!e.started)
                {
                    // An entry that opens a track waits its delay before it starts.
                    if (e.Delay > 0) { e.Delay -= dt; if (e.Delay > 0) continue; dt = -e.Delay; e.Delay = 0; }
                    e.started = true;
                    e.OnStart(); Start?.Invoke(e);
                }
                if (tracks[i] != e) continue;
                e.TrackTime += dt;
                Advance(e, dt);
                if (tracks[i] != e) continue;
                var n = e.next;
                // A queued entry with a Delay of 0 or less takes over once the current one has
                // played its full Duration. In Spine, a negative delay is added to that duration
                // (minus any mix), so the next entry starts earlier there.
                if (n != null && e.TrackTime >= (n.Delay > 0 ? n.Delay : e.Animation.Duration))
                {
                    n.Delay = 0;
                    tracks[i] = n;
                    Ended(e);
                }
                else if (n == null && e.done)
                {
                    tracks[i] = null;
                    Ended(e);
                }
            }
        }

        void Advance(TrackEntry e, float dt)
        {
            float d = e.Animation.Duration;
            while (!e.done)
            {
                float from = e.animTime, to = from + dt;
                bool ends = to >= d;
                foreach (var ev in e.Animation.events)
                    if (ev.Time >= from && (ends ? ev.Time <= d : ev.Time < to))
                    {
                        e.OnEvent(ev); Event?.Invoke(e, ev);
                        if (tracks[e.TrackIndex] != e) return;
                    }
                if (!ends) { e.animTime = to; return; }
                e.IsComplete = true;
                e.OnComplete(); Complete?.Invoke(e);
                if (tracks[e.TrackIndex] != e) return;
                if (!e.Loop) { e.done = true; return; }
                e.animTime = 0;
                dt = to - d;
                if (d <= 0) return;
            }
        }
    }
}
