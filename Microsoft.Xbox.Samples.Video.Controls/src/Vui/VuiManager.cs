using System.Windows;
using Microsoft.Xbox.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.Vui
{
    /// <summary>
    /// Which controls take voice commands from the VUI bar.
    /// </summary>
    public static class VuiManager
    {
        /// <summary>
        /// Whether the pivot's tab headers can be said to switch tabs.
        /// </summary>
        public static readonly DependencyProperty IsPivotVuiEnabledProperty =
            DependencyProperty.RegisterAttached("IsPivotVuiEnabled", typeof(bool), typeof(VuiManager), null);

        public static void SetIsPivotVuiEnabled(Pivot pivot, bool value)
        {
            pivot.SetValue(IsPivotVuiEnabledProperty, value);
        }
    }
}
