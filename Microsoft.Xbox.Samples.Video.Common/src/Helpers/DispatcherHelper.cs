using System;
using System.Windows;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Runs work on the UI thread, through the application's dispatcher, from any thread.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Queues the action on the UI thread; it runs after the work already queued.
        /// </summary>
        public static void BeginInvoke(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(action);
        }

        /// <summary>
        /// Queues the method with its arguments on the UI thread.
        /// </summary>
        public static void BeginInvoke(Delegate method, params object[] args)
        {
            Deployment.Current.Dispatcher.BeginInvoke(method, args);
        }

        /// <summary>
        /// Queues the action once the UI thread has run what is queued now and what that queues,
        /// so it comes after the work those pending items start.
        /// </summary>
        public static void BeginInvokeAtEndOfUiQueue(Action action)
        {
            Deployment.Current.Dispatcher.BeginInvoke(new Action(() => Deployment.Current.Dispatcher.BeginInvoke(action)));
        }
    }
}
