// Stands in for the Spine runtime's AnimationState (Spine): tracks of entries that last a nominal time and raise Complete.
namespace Spine
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// With no animation data, every animation lasts <see cref="NominalDuration"/> seconds (the
    /// empty animation none). Entries queued with AddAnimation start when their delay in the
    /// previous entry's time is reached (by default: when it ends, or completes its current loop).
    /// Complete is raised each time an entry reaches the end of a loop. No named events are raised.
    /// </summary>
    public class AnimationState
    {
        public delegate void TrackEntryDelegate(TrackEntry trackEntry);

        public delegate void TrackEntryEventDelegate(TrackEntry trackEntry, Spine.Event e);

        internal const float NominalDuration = 1f;

        private static readonly Animation EmptyAnimation = new Animation("<empty>");

        private readonly List<TrackEntry> _tracks = new List<TrackEntry>();
        private readonly List<List<TrackEntry>> _queues = new List<List<TrackEntry>>();

        internal AnimationState(object owner)
        {
            Owner = owner;
        }

        /// <summary>
        /// Only Complete and Event exist here; Spine's AnimationState also has Start, Interrupt,
        /// End and Dispose events.
        /// </summary>
        public event TrackEntryDelegate Complete;

        public event TrackEntryEventDelegate Event;

        internal object Owner { get; }

        public float TimeScale { get; set; } = 1f;

        /// <summary>
        /// Any name is accepted, where the Spine runtime throws for an animation the skeleton data
        /// lacks; no mixing from the previous entry takes place.
        /// </summary>
        public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
        {
            var entry = new TrackEntry(trackIndex, new Animation(animationName), loop, NominalDuration);
            Queue(trackIndex).Clear();
            SetCurrent(trackIndex, entry);
            return entry;
        }

        public TrackEntry AddAnimation(int trackIndex, string animationName, bool loop, float delay)
        {
            return Add(new TrackEntry(trackIndex, new Animation(animationName), loop, NominalDuration), delay);
        }

        public TrackEntry AddEmptyAnimation(int trackIndex, float mixDuration, float delay)
        {
            if (delay <= 0f)
            {
                delay -= mixDuration;
            }
            return Add(new TrackEntry(trackIndex, EmptyAnimation, false, 0f), delay);
        }

        private TrackEntry Add(TrackEntry entry, float delay)
        {
            List<TrackEntry> queue = Queue(entry.TrackIndex);
            TrackEntry last = queue.Count > 0 ? queue[queue.Count - 1] : GetCurrent(entry.TrackIndex);
            if (last == null)
            {
                entry.Delay = Math.Max(delay, 0f);
                SetCurrent(entry.TrackIndex, entry);
                return entry;
            }
            if (delay <= 0f)
            {
                float duration = last.AnimationDuration;
                if (duration > 0f)
                {
                    delay += last.Loop
                        ? duration * (1 + (int)(last.TrackTime / duration))
                        : Math.Max(duration, last.TrackTime);
                }
                else
                {
                    delay = last.TrackTime;
                }
            }
            entry.Delay = Math.Max(delay, 0f);
            queue.Add(entry);
            return entry;
        }

        public TrackEntry GetCurrent(int trackIndex)
        {
            return trackIndex >= 0 && trackIndex < _tracks.Count ? _tracks[trackIndex] : null;
        }

        public void ClearTrack(int trackIndex)
        {
            if (trackIndex < _tracks.Count)
            {
                _tracks[trackIndex] = null;
                Queue(trackIndex).Clear();
            }
        }

        public void ClearTracks()
        {
            _tracks.Clear();
            _queues.Clear();
        }

        /// <summary>Poses the skeleton (nothing to pose here).</summary>
        public bool Apply(Skeleton skeleton)
        {
            return true;
        }

        /// <summary>Advances every track by delta seconds (times the state's and each entry's TimeScale).</summary>
        public void Update(float delta)
        {
            delta *= TimeScale;
            for (int i = 0; i < _tracks.Count; i++)
            {
                TrackEntry current = _tracks[i];
                if (current == null)
                {
                    continue;
                }
                float currentDelta = delta * current.TimeScale;
                if (current.Delay > 0f)
                {
                    current.Delay -= currentDelta;
                    if (current.Delay > 0f)
                    {
                        continue;
                    }
                    currentDelta = -current.Delay;
                    current.Delay = 0f;
                }
                current.TrackTime += currentDelta;
                RaiseCompletions(current);
                List<TrackEntry> queue = Queue(i);
                while (_tracks[i] == current && queue.Count > 0 && current.TrackTime >= queue[0].Delay)
                {
                    TrackEntry next = queue[0];
                    queue.RemoveAt(0);
                    float over = current.TrackTime - next.Delay;
                    next.Delay = 0f;
                    next.TrackTime = current.TimeScale == 0f ? 0f : over / current.TimeScale * next.TimeScale;
                    SetCurrent(i, next);
                    RaiseCompletions(next);
                    current = next;
                }
            }
        }

        private void RaiseCompletions(TrackEntry entry)
        {
            int target;
            if (entry.AnimationDuration <= 0f)
            {
                target = 1;
            }
            else
            {
                target = (int)Math.Min(entry.TrackTime / entry.AnimationDuration, int.MaxValue);
                if (!entry.Loop)
                {
                    target = Math.Min(target, 1);
                }
            }
            while (entry.Completions < target && GetCurrent(entry.TrackIndex) == entry)
            {
                entry.Completions++;
                entry.RaiseComplete();
                Complete?.Invoke(entry);
            }
        }

        private void SetCurrent(int trackIndex, TrackEntry entry)
        {
            while (_tracks.Count <= trackIndex)
            {
                _tracks.Add(null);
            }
            _tracks[trackIndex] = entry;
        }

        private List<TrackEntry> Queue(int trackIndex)
        {
            while (_queues.Count <= trackIndex)
            {
                _queues.Add(new List<TrackEntry>());
            }
            return _queues[trackIndex];
        }
    }
}
