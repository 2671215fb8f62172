// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.VuiBar: the voice-command bar, of which the page has at most one.
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// The voice-command bar.
    /// </summary>
    public class VuiBar : Control
    {
        public VuiBar()
        {
        }

        /// <summary>
        /// The bar of the current page, or null when there is none (no Kinect is attached).
        /// </summary>
        public static VuiBar Current { get; internal set; }
    }
}
