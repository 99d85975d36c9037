// Stands in for the Spine runtime's TrackEntry (Spine): one animation played on a track for a nominal time.
namespace Spine
{
    public class TrackEntry
    {
        internal readonly int TrackIndex;
        internal readonly bool Loop;
        internal readonly float AnimationDuration;
        internal float TrackTime;
        internal float Delay;
        internal int Completions;

        internal TrackEntry(int trackIndex, Animation animation, bool loop, float duration)
        {
            TrackIndex = trackIndex;
            Animation = animation;
            Loop = loop;
            AnimationDuration = duration;
        }

        public event AnimationState.TrackEntryDelegate Complete;

        public Animation Animation { get; }

        public float TimeScale { get; set; } = 1f;

        /// <summary>True once the track time has reached the animation's duration (for a loop: its first loop).</summary>
        public bool IsComplete => TrackTime >= AnimationDuration;

        internal void RaiseComplete()
        {
            Complete?.Invoke(this);
        }
    }
}
