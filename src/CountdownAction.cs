using System;

namespace ObroMex
{
    /// <summary>
    /// Calls onComplete once, after Signal has been called count times (at once when count is 0
    /// or less, since no Signal will come).
    /// </summary>
    public class CountdownAction
    {
        private readonly Action _onComplete;
        private int _count;

        public CountdownAction(int count, Action onComplete)
        {
            _count = count;
            _onComplete = onComplete;

            if (_count <= 0)
            {
                Complete();
            }
        }

        public void Signal()
        {
            if (_count <= 0)
            {
                return;
            }

            _count--;

            if (_count == 0)
            {
                Complete();
            }
        }

        private void Complete()
        {
            if (_onComplete != null)
            {
                _onComplete();
            }
        }
    }
}
