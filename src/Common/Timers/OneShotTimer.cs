using System;
using System.Threading;

namespace Common.Timers
{
    /// <summary>
    /// Calls the callback once, the given time after the last Start.
    /// </summary>
    public sealed class OneShotTimer : IDisposable
    {
        readonly Timer mTimer;
        readonly int mMilliseconds;

        public OneShotTimer(Action callback, int milliseconds)
        {
            mMilliseconds = milliseconds;
            mTimer = new Timer(_ => callback(), null, Timeout.Infinite, Timeout.Infinite);
        }

        /// <summary>
        /// Starts the countdown, or starts it again from the full time when it is running.
        /// </summary>
        public void Start()
        {
            mTimer.Change(mMilliseconds, Timeout.Infinite);
        }

        public void Dispose()
        {
            mTimer.Dispose();
        }
    }
}
