using System;
using Microsoft.Xna.Framework.GamerServices;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Work that has to wait for the console's guide to close.
    /// </summary>
    public static class NuiGuideHelper
    {
        /// <summary>
        /// Runs the action on the UI thread once the guide is not shown, checking every half second.
        /// </summary>
        public static void BeginInvokeWhenGuideNotVisible(Action action)
        {
            if (!NuiGuide.IsVisible)
            {
                DispatcherHelper.BeginInvoke(action);
                return;
            }

            DispatcherTimerHelper.On(TimeSpan.FromSeconds(0.5), () => BeginInvokeWhenGuideNotVisible(action));
        }

        /// <summary>
        /// Opens the guide's Kinect troubleshooter.
        /// </summary>
        public static void ShowTroubleshooting()
        {
            NuiGuide.ShowTroubleshooting();
        }
    }
}
