using System.Diagnostics;

namespace ObroMex
{
    /// <summary>
    /// Throttles a repeated action (a sound): Signal is true at most once per given number of
    /// real seconds.
    /// </summary>
    public class TimeLock
    {
        private readonly double _seconds;
        private readonly Stopwatch _sinceLastSignal = new Stopwatch();

        public TimeLock(float seconds)
        {
            _seconds = seconds;
        }

        /// <summary>
        /// True, restarting the clock, the first time and when the seconds have passed since the
        /// last true; otherwise false.
        /// </summary>
        public bool Signal()
        {
            if (_sinceLastSignal.IsRunning && _sinceLastSignal.Elapsed.TotalSeconds < _seconds)
            {
                return false;
            }

            _sinceLastSignal.Restart();
            return true;
        }
    }
}
