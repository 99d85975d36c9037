// Stands in for spine-unity's WaitForSpineEvent (Spine.Unity): a coroutine wait for a named event of an AnimationState.
namespace Spine.Unity
{
    using System.Collections;

    /// <summary>
    /// Ends when the state raises the named event. The stand-in has no event timeline, so an event
    /// awaited is also taken as raised when an entry of that state completes.
    /// </summary>
    public class WaitForSpineEvent : IEnumerator
    {
        private readonly string _eventName;
        private readonly bool _unsubscribeAfterFiring;
        private Spine.AnimationState _state;
        private bool _wasFired;

        public WaitForSpineEvent(Spine.AnimationState state, string eventName, bool unsubscribeAfterFiring = true)
        {
            _eventName = eventName;
            _unsubscribeAfterFiring = unsubscribeAfterFiring;
            _state = state;
            if (state == null)
            {
                UnityEngine.Debug.LogError("AnimationState argument was null. Coroutine will continue immediately.");
                _wasFired = true;
                return;
            }
            state.Event += HandleEvent;
            state.Complete += HandleComplete;
        }

        public WaitForSpineEvent(SkeletonAnimation skeletonAnimation, string eventName, bool unsubscribeAfterFiring = true)
            : this(skeletonAnimation.state, eventName, unsubscribeAfterFiring)
        {
        }

        private void HandleEvent(Spine.TrackEntry trackEntry, Spine.Event e)
        {
            if (e.Data.Name == _eventName)
            {
                Fired();
            }
        }

        private void HandleComplete(Spine.TrackEntry trackEntry)
        {
            Fired();
        }

        private void Fired()
        {
            _wasFired = true;
            if (_unsubscribeAfterFiring && _state != null)
            {
                _state.Event -= HandleEvent;
                _state.Complete -= HandleComplete;
                _state = null;
            }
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

        object IEnumerator.Current
        {
            get { return null; }
        }
    }
}
