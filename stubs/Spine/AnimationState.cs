// Stand-in for Spine's AnimationState (plug-in stand-in: per-track current entry and queue, every animation 1 s long).
using System;
using System.Collections.Generic;

namespace Spine
{
    public class AnimationState
    {
        private const float AnimationDuration = 1f;
        private readonly List<TrackEntry> tracks = new List<TrackEntry>();

        /// <summary>
        /// Any name is accepted, and the new entry replaces the old one at once. Spine throws
        /// ArgumentException for a name its skeleton data lacks, and it can mix from the previous
        /// entry.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            TrackEntry entry = NewEntry(animationName, loop, 0);
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = NewEntry(animationName, loop, delay);
            TrackEntry last = GetCurrent(trackIndex);
            if (last == null)
            {
                SetCurrent(trackIndex, entry);
                return entry;
            }
            while (last.Next != null)
                last = last.Next;
            if (delay <= 0)
            {
                float duration = last.Animation.Duration;
                if (last.Loop)
                    delay += duration * (1 + (int)(last.TrackTime / duration));
                else
                    delay += Math.Max(duration, last.TrackTime);
            }
            entry.Delay = delay;
            last.Next = entry;
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex < tracks.Count ? tracks[trackIndex] : null;
        }

        /// <summary>
        /// Entries here raise no events, whereas Spine's AnimationState fires Start, End and
        /// Complete to its listeners as entries change.
        /// </summary>
        public void Update(float delta)
        {
            for (int i = 0; i < tracks.Count; i++)
            {
                TrackEntry current = tracks[i];
                if (current == null)
                    continue;
                current.TrackTime += delta;
                while (current.Next != null && current.TrackTime >= current.Next.Delay)
                {
                    TrackEntry next = current.Next;
                    next.TrackTime = current.TrackTime - next.Delay;
                    current.Next = null;
                    current = next;
                }
                tracks[i] = current;
            }
        }

        private static TrackEntry NewEntry(string animationName, bool loop, float delay)
        {
            return new TrackEntry { Animation = new Animation(animationName, AnimationDuration), Loop = loop, Delay = delay };
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (tracks.Count <= trackIndex)
                tracks.Add(null);
            tracks[trackIndex] = entry;
        }
    }
}
