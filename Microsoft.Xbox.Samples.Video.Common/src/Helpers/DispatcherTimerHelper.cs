using System;
using System.Windows.Threading;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Timers on the UI thread's dispatcher.
    /// </summary>
    public static class DispatcherTimerHelper
    {
        /// <summary>
        /// Runs the action once, after the delay; stopping the returned timer first cancels it.
        /// </summary>
        public static DispatcherTimer On(TimeSpan delay, Action action)
        {
            var timer = new DispatcherTimer { Interval = delay };
            timer.Tick += (sender, e) =>
            {
                timer.Stop();
                action();
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Runs the action every interval until the returned timer is stopped.
        /// </summary>
        public static DispatcherTimer RepeatEvery(TimeSpan interval, Action action)
        {
            var timer = new DispatcherTimer { Interval = interval };
            timer.Tick += (sender, e) => action();
            timer.Start();
            return timer;
        }
    }
}
