// Stands in for spine-unity's WaitForSpineEvent (Spine.Unity): a coroutine wait for a named event of an AnimationState.
namespace Spine.Unity
{
    using System.Collections;

    /// <summary>
    /// The stand-in raises no named events: a wait for one ends when an entry of the state
    /// completes (then it stops listening).
    /// </summary>
    public class WaitForSpineEvent : IEnumerator
    {
        private readonly Spine.AnimationState _state;
        private bool _wasFired;

        public WaitForSpineEvent(Spine.AnimationState state, string eventName, bool unsubscribeAfterFiring = true)
        {
            _state = state;
            state.Complete += HandleComplete;
        }

        public WaitForSpineEvent(SkeletonAnimation skeletonAnimation, string eventName, bool unsubscribeAfterFiring = true)
            : this(skeletonAnimation.state, eventName)
        {
        }

        private void HandleComplete(Spine.TrackEntry trackEntry)
        {
            _wasFired = true;
            _state.Complete -= HandleComplete;
        }

        bool IEnumerator.MoveNext()
        {
            if (_wasFired)
            {
                _wasFired = false;
                return false;
            }
            return true;
        }

        void IEnumerator.Reset()
        {
            _wasFired = false;
        }

        object IEnumerator.Current => null;
    }
}
