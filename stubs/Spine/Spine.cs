// Stand-in for the Spine runtime (namespace Spine): skeleton data with named animations and skins, a skeleton,
// and an animation state with tracks, queued entries and timed events, advanced by Update(delta).
using System;
using System.Collections.Generic;
using System.Linq;

namespace Spine
{
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class EventData
    {
        public string Name { get; }
        public EventData(string name) { Name = name; }
    }

    public class Event
    {
        public EventData Data { get; }
        public float Time { get; }
        public Event(float time, EventData data) { Time = time; Data = data; }
    }

    public class Animation
    {
        public string Name { get; }
        public float Duration { get; set; }
        // Keys of the animation's event timeline.
        public List<Event> Events { get; } = new List<Event>();
        public Animation(string name, float duration) { Name = name; Duration = duration; }
        public void AddEvent(string eventName, float time) { Events.Add(new Event(time, new EventData(eventName))); }
    }

    public class Skin
    {
        public string Name { get; }
        public Skin(string name) { Name = name; }
    }

    public class SkeletonData
    {
        public string Name { get; set; }
        public List<Animation> Animations { get; } = new List<Animation>();
        public List<Skin> Skins { get; } = new List<Skin>();
        public Skin DefaultSkin { get; }

        public SkeletonData() { DefaultSkin = new Skin("default"); Skins.Add(DefaultSkin); }

        // Placeholder data: each animation lasts `duration` and has one event, named after it, at its start.
        public SkeletonData(IEnumerable<string> animationNames, float duration, IEnumerable<string> skinNames) : this()
        {
            foreach (var n in animationNames)
            {
                var a = new Animation(n, duration);
                a.AddEvent(n, 0f);
                Animations.Add(a);
            }
            foreach (var s in skinNames) Skins.Add(new Skin(s));
        }

        public Animation FindAnimation(string animationName) { return Animations.FirstOrDefault(a => a.Name == animationName); }
        public Skin FindSkin(string skinName) { return Skins.FirstOrDefault(s => s.Name == skinName); }
    }

    public class Skeleton
    {
        public SkeletonData Data { get; }
        public Skin Skin { get; private set; }
        public bool FlipX { get; set; }
        public bool FlipY { get; set; }

        public Skeleton(SkeletonData data) { Data = data ?? throw new ArgumentNullException(nameof(data)); }

        public void SetSkin(string skinName)
        {
            Skin skin = Data.FindSkin(skinName);
            if (skin == null) throw new ArgumentException("Skin not found: " + skinName, nameof(skinName));
            SetSkin(skin);
        }

        public void SetSkin(Skin newSkin) { Skin = newSkin; }
        public void SetSlotsToSetupPose() { }
    }

    /// <summary>
    /// Spine's AnimationStateData also holds mix times per animation pair; here DefaultMix only
    /// shortens a queued entry's delay, and nothing blends.
    /// </summary>
    public class AnimationStateData
    {
        public SkeletonData SkeletonData { get; }
        public float DefaultMix { get; set; }
        public AnimationStateData(SkeletonData skeletonData) { SkeletonData = skeletonData; }
    }

    public class TrackEntry
    {
        public int TrackIndex { get; internal set; }
        public Animation Animation { get; internal set; }
        public bool Loop { get; set; }
        public float Delay { get; set; }
        public float TrackTime { get; set; }
        public TrackEntry Next { get; internal set; }
        internal float lastTime = -1; // events at time 0 fire on the first update
        /// <summary>
        /// In Spine, IsComplete also turns true for a looping entry once one loop is done; here a
        /// looping entry is never complete.
        /// </summary>
        public bool IsComplete => !Loop && TrackTime >= Animation.Duration;
        public override string ToString() { return Animation == null ? "<none>" : Animation.Name; }
    }

    public class AnimationState
    {
        readonly List<TrackEntry> tracks = new List<TrackEntry>();
        public AnimationStateData Data { get; }
        public float TimeScale { get; set; } = 1f;
        /// <summary>
        /// Only the user-event callback exists here; Spine's AnimationState also raises Start,
        /// Interrupt, End, Dispose and Complete.
        /// </summary>
        public event TrackEntryEventDelegate Event;

        public AnimationState(AnimationStateData data) { Data = data ?? throw new ArgumentNullException(nameof(data)); }

        Animation Find(string animationName)
        {
            Animation a = Data.SkeletonData.FindAnimation(animationName);
            if (a == null) throw new ArgumentException("Animation not found: " + animationName, nameof(animationName));
            return a;
        }

        public TrackEntry GetCurrent(int trackIndex) { return trackIndex < tracks.Count ? tracks[trackIndex] : null; }

        // Replaces the track's current entry at once and drops its queue.
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = Find(animationName), Loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        // Queues after the last entry; delay <= 0 means "when the last one ends (next loop end), minus the mix".
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                var first = SetAnimation(trackIndex, animationName, loop);
                // Update never reads a current entry's Delay, so this first entry plays at once;
                // in Spine a current entry waits out its delay.
                first.Delay = delay;
                return first;
            }
            while (last.Next != null) last = last.Next;
            var entry = new TrackEntry { TrackIndex = trackIndex, Animation = Find(animationName), Loop = loop };
            if (delay <= 0)
            {
                float d = last.Animation.Duration;
                if (d > 0)
                {
                    delay += last.Loop ? d * (1 + (int)(last.TrackTime / d)) : Math.Max(d, last.TrackTime);
                    delay -= Data.DefaultMix;
                }
                else delay = last.TrackTime;
            }
            entry.Delay = delay;
            last.Next = entry;
            return entry;
        }

        public void ClearTracks() { tracks.Clear(); }

        // Advances every track; a queued entry takes over once the current one's time reaches its delay.
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null) continue;
                current.TrackTime += delta;
                while (current.Next != null && current.TrackTime >= current.Next.Delay)
                {
                    TrackEntry next = current.Next;
                    FireEvents(current, next.Delay);
                    next.TrackTime = current.TrackTime - next.Delay;
                    current.Next = null;
                    tracks[i] = current = next;
                }
                FireEvents(current, current.TrackTime);
            }
        }

        /// <summary>
        /// Poses nothing and always returns true, and events fire in Update instead; in Spine,
        /// Apply poses the skeleton, fires the events and returns whether anything was applied.
        /// </summary>
        public bool Apply(Skeleton skeleton) { return true; }

        // Raises the entry's events whose time lies in [last time, upTo), every loop cycle for looped entries.
        void FireEvents(TrackEntry entry, float upTo)
        {
            float from = entry.lastTime;
            entry.lastTime = upTo;
            if (Event == null || upTo <= from) return;
            float d = entry.Animation.Duration;
            int firstCycle = entry.Loop && d > 0 ? (int)(Math.Max(from, 0) / d) : 0;
            int lastCycle = entry.Loop && d > 0 ? (int)(upTo / d) : 0;
            for (int k = firstCycle; k <= lastCycle; k++)
                foreach (var e in entry.Animation.Events)
                {
                    float t = k * d + e.Time;
                    if (t >= from && t < upTo && (entry.Loop || e.Time <= d)) Event?.Invoke(entry, e);
                }
        }
    }
}
