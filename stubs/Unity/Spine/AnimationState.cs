// Stand-in for Spine.AnimationState, AnimationStateData and TrackEntry (spine-csharp runtime).
// No animation data exists here, so every animation lasts AnimationDuration seconds. A play fires
// each event looked up on the skeleton data (SkeletonData.FindEvent) once, halfway through, then
// Complete at its end; a looping entry repeats this every AnimationDuration, and an entry queued by
// AddAnimation takes over the track once its delay has passed. The owning component's Update
// advances the state by its delta time.
using System;
using System.Collections.Generic;

namespace Spine
{
    public delegate void TrackEntryDelegate(TrackEntry trackEntry);
    public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Event e);

    public class AnimationStateData
    {
        readonly SkeletonData skeletonData;

        public AnimationStateData(SkeletonData skeletonData)
        {
            this.skeletonData = skeletonData;
        }

        public SkeletonData SkeletonData => skeletonData;
    }

    public class TrackEntry
    {
        internal bool loop;
        internal float delay, trackTime;
        internal TrackEntry next;

        public event TrackEntryDelegate Complete;

        public float TrackTime { get => trackTime; set => trackTime = value; }

        internal void OnComplete() => Complete?.Invoke(this);
    }

    public class AnimationState
    {
        public const float AnimationDuration = 1f;

        readonly AnimationStateData data;
        readonly List<TrackEntry> tracks = new List<TrackEntry>();

        public event TrackEntryEventDelegate Event;

        public AnimationState(AnimationStateData data)
        {
            this.data = data;
        }

        public AnimationStateData Data => data;

        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry { loop = loop };
            while (tracks.Count <= trackIndex) tracks.Add(null);
            tracks[trackIndex] = entry;
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry last = trackIndex < tracks.Count ? tracks[trackIndex] : null;
            if (last == null)
            {
                // On an empty track the entry starts at once, after its delay.
                TrackEntry first = SetAnimation(trackIndex, animationName, loop);
                first.trackTime = -delay;
                return first;
            }
            while (last.next != null) last = last.next;

            // A delay of zero or less counts from the end of the previous entry (its current loop).
            if (delay <= 0)
                delay += last.loop ? AnimationDuration * (1 + (int)(last.trackTime / AnimationDuration)) : Math.Max(AnimationDuration, last.trackTime);
            var entry = new TrackEntry { loop = loop, delay = delay };
            last.next = entry;
            return entry;
        }

        public void ClearTracks()
        {
            tracks.Clear();
        }

        /// <summary>Nothing to pose on a blank skeleton; true when a track is playing.</summary>
        public bool Apply(Skeleton skeleton)
        {
            return tracks.Exists(t => t != null);
        }

        internal void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
                if (tracks[i] != null) UpdateTrack(i, tracks[i], delta);
        }

        void UpdateTrack(int index, TrackEntry entry, float delta)
        {
            float prev = entry.trackTime;
            float now = prev + delta;
            entry.trackTime = now;

            // Play k runs from k * d to (k + 1) * d; its events fire halfway, Complete at its end.
            const float d = AnimationDuration;
            for (int k = Math.Max(0, (int)(prev / d)); entry.loop || k == 0; k++)
            {
                float eventTime = d * k + d / 2, completeTime = d * (k + 1);
                if (eventTime > now) break;
                if (eventTime > prev)
                {
                    foreach (EventData eventData in data.SkeletonData.FoundEvents())
                    {
                        Event?.Invoke(entry, new Event(eventData));
                        if (!IsCurrent(index, entry)) return;
                    }
                }
                if (completeTime > now) break;
                if (completeTime > prev)
                {
                    entry.OnComplete();
                    if (!IsCurrent(index, entry)) return;
                }
            }

            TrackEntry next = entry.next;
            if (next != null && entry.trackTime >= next.delay)
            {
                tracks[index] = next;
                UpdateTrack(index, next, entry.trackTime - next.delay);
            }
        }

        // A callback may have cleared the tracks or set another animation.
        bool IsCurrent(int index, TrackEntry entry) => index < tracks.Count && tracks[index] == entry;
    }
}
