/*
 * Coroutine yield instruction that waits for a Spine animation event, matched either by EventData
 * reference or by name. Each matching event adds to a counter, and each MoveNext that finds a
 * count consumes one and ends the wait, so fires that happen before the coroutine checks are not
 * lost. NowWaitFor zeroes the counter, drops the old subscription and subscribes to a new event,
 * returning the same object so it can be yielded again. The handler stays attached until Clear is
 * called.
 */
namespace ObroMex
{
    using System.Collections;
    using Spine;
    using Spine.Unity;

    public class WaitForSpineEventsChain : IEnumerator
    {
        private EventData _targetEvent;
        private string _eventName;
        private AnimationState _animationState;
        private int _wasFiredCounter;

        public WaitForSpineEventsChain(AnimationState state, EventData eventDataReference)
        {
            Subscribe(state, eventDataReference);
        }

        public WaitForSpineEventsChain(SkeletonAnimation skeletonAnimation, EventData eventDataReference)
        {
            Subscribe(skeletonAnimation.state, eventDataReference);
        }

        public WaitForSpineEventsChain(AnimationState state, string eventName)
        {
            SubscribeByName(state, eventName);
        }

        public WaitForSpineEventsChain(SkeletonAnimation skeletonAnimation, string eventName)
        {
            SubscribeByName(skeletonAnimation.state, eventName);
        }

        private void Subscribe(AnimationState state, EventData eventDataReference)
        {
            _animationState = state;
            _targetEvent = eventDataReference;
            state.Event += HandleAnimationStateEvent;
        }

        private void SubscribeByName(AnimationState state, string eventName)
        {
            _animationState = state;
            _eventName = eventName;
            state.Event += HandleAnimationStateEventByName;
        }

        private void HandleAnimationStateEventByName(TrackEntry trackEntry, Event e)
        {
            // Matched by name, so any event whose data has this name counts.
            if (e.Data.Name == _eventName)
            {
                _wasFiredCounter++;
            }
        }

        private void HandleAnimationStateEvent(TrackEntry trackEntry, Event e)
        {
            // Matched by reference, so only this exact EventData instance counts, not another with
            // the same name.
            if (ReferenceEquals(e.Data, _targetEvent))
            {
                _wasFiredCounter++;
            }
        }
        
        public WaitForSpineEventsChain NowWaitFor(AnimationState state, EventData eventDataReference)
        {
            ((IEnumerator) this).Reset();
            Clear();
            Subscribe(state, eventDataReference);
            return this;
        }
        
        public WaitForSpineEventsChain NowWaitFor(AnimationState state, string eventName)
        {
            ((IEnumerator) this).Reset();
            Clear();
            SubscribeByName(state, eventName);
            return this;
        }

        public void Clear()
        {
            // Removes both handlers because only one of them was added; removing the other has no
            // effect.
            _animationState.Event -= HandleAnimationStateEvent;
            _animationState.Event -= HandleAnimationStateEventByName;
        }

        bool IEnumerator.MoveNext()
        {
            // For example, two matching events fired before the first yield let that yield and the
            // next one each finish at once.
            if (_wasFiredCounter > 0)
            {
                _wasFiredCounter--;
                return false;
            }

            return true;
        }

        void IEnumerator.Reset()
        {
            // Discards any counted fires that have not been consumed.
            _wasFiredCounter = 0;
        }

        object IEnumerator.Current => null;
    }
}
