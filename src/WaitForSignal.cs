/*
 * Same waiting scheme as WaitForEvent but on a Zenject signal. It listens on construction, and the
 * first fire marks the wait done and stops listening. Clear stops listening if the wait is
 * abandoned early.
 */
namespace ObroMex
{
    using System.Collections;
    using Zenject;

    internal class WaitForSignal : IEnumerator
    {
        private ISignalBase _signal;
        private bool _wasFired;

        public WaitForSignal(ISignalBase signal)
        {
            _signal = signal;
            Subscribe();
        }

        private void Subscribe()
        {
            _signal.Listen(HandleSignal);
        }

        private void Unsubscribe()
        {
            _signal.TryUnlisten(HandleSignal);
        }

        private void HandleSignal(object[] args)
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

        void IEnumerator.Reset()
        {
            // Clears the flag only and does not listen again.
            _wasFired = false;
        }

        object IEnumerator.Current => null;
    }
}
