/*
 * Coroutine yield instruction that waits for a single event fire. The constructor subscribes
 * through the given callback. The first fire sets the flag and unsubscribes, and MoveNext keeps
 * the coroutine waiting until then. Clear unsubscribes early if the wait is abandoned.
 */
namespace ObroMex
{
    using System;
    using System.Collections;

    public class WaitForEvent : IEnumerator
    {
        private bool _wasFired;
        private readonly Action<Action> _subscriber;
        private readonly Action<Action> _unsubscriber;

        public WaitForEvent(Action<Action> subscriber, Action<Action> unsubscriber)
        {
            _subscriber = subscriber;
            _unsubscriber = unsubscriber;
            Subscribe();
        }

        private void Subscribe()
        {
            _subscriber.Invoke(HandleEvent);
        }

        private void Unsubscribe()
        {
            _unsubscriber.Invoke(HandleEvent);
        }

        private void HandleEvent()
        {
            _wasFired = true;
            Unsubscribe();
        }

        public void Clear()
        {
            Unsubscribe();
        }

        bool IEnumerator.MoveNext()
        {
            return !_wasFired;
        }

        /// <summary>
        /// Clears the flag without subscribing again.
        /// </summary>
        void IEnumerator.Reset()
        {
            _wasFired = false;
        }

        object IEnumerator.Current => null;
    }
}
