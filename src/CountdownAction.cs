using System;

namespace ObroMex
{
    /// <summary>
    /// Calls onComplete once, after Signal has been called count times.
    /// </summary>
    public class CountdownAction
    {
        private readonly Action _onComplete;
        private int _count;

        public CountdownAction(int count, Action onComplete)
        {
            _count = count;
            _onComplete = onComplete;
        }

        public void Signal()
        {
            if (--_count == 0)
            {
                _onComplete();
            }
        }
    }
}
