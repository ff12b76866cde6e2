// Stand-in for Spine's AnimationState (Spine): tracks of named animations; a non-looping one completes on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
    public class AnimationState
    {
        public delegate void CompleteDelegate(AnimationState state, int trackIndex, int loopCount);

        /// <summary>Raised when a track's animation ends: a non-looping one the frame after it starts, a looping one only when another is queued after it.</summary>
        public event CompleteDelegate Complete;

        private readonly Dictionary<int, TrackEntry> _current = new Dictionary<int, TrackEntry>();
        private readonly Dictionary<int, Queue<TrackEntry>> _queued = new Dictionary<int, Queue<TrackEntry>>();
        private readonly Object _owner;

        internal AnimationState(Object owner)
        {
            _owner = owner;
        }

        /// <summary>Plays the animation on the track at once, dropping whatever was queued there.</summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            Queue(trackIndex).Clear();
            return Play(trackIndex, new TrackEntry(loop));
        }

        /// <summary>Queues the animation after the track's current one (plays it at once on an empty track); the delay is not timed here.</summary>
        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            TrackEntry entry = new TrackEntry(loop);
            TrackEntry current;
            if (!_current.TryGetValue(trackIndex, out current) || current == null)
            {
                return Play(trackIndex, entry);
            }

            Queue(trackIndex).Enqueue(entry);
            if (current.loop)
            {
                // A looping animation gives way at the end of its present loop: next frame.
                EndNextFrame(trackIndex, current);
            }
            return entry;
        }

        private TrackEntry Play(int trackIndex, TrackEntry entry)
        {
            _current[trackIndex] = entry;
            if (!entry.loop)
            {
                EndNextFrame(trackIndex, entry);
            }
            return entry;
        }

        private void EndNextFrame(int trackIndex, TrackEntry entry)
        {
            EngineHost.NextFrame(() => End(trackIndex, entry));
        }

        private void End(int trackIndex, TrackEntry entry)
        {
            TrackEntry current;
            if (_owner == null || !_current.TryGetValue(trackIndex, out current) || current != entry)
            {
                return;
            }

            Queue<TrackEntry> queue = Queue(trackIndex);
            if (queue.Count > 0)
            {
                Play(trackIndex, queue.Dequeue());
            }
            else
            {
                _current[trackIndex] = null;
            }

            CompleteDelegate complete = Complete;
            if (complete != null)
            {
                complete(this, trackIndex, 1);
            }
        }

        private Queue<TrackEntry> Queue(int trackIndex)
        {
            Queue<TrackEntry> queue;
            if (!_queued.TryGetValue(trackIndex, out queue))
            {
                queue = new Queue<TrackEntry>();
                _queued[trackIndex] = queue;
            }
            return queue;
        }
    }
}
