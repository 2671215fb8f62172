// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.VuiBar: the voice-command bar, of which the page has at most one (none here: no Kinect is attached).
using System;
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    public class VuiActiveListeningChangedEventArgs : EventArgs
    {
        public VuiActiveListeningChangedEventArgs(bool isActiveListening)
        {
            this.IsActiveListening = isActiveListening;
        }

        public bool IsActiveListening { get; private set; }
    }

    /// <summary>
    /// The voice-command bar.
    /// </summary>
    public class VuiBar : Control
    {
        public VuiBar()
        {
        }

        public event EventHandler<VuiActiveListeningChangedEventArgs> ActiveListeningChanged;

        /// <summary>
        /// The bar of the current page, or null when there is none (no Kinect is attached).
        /// </summary>
        public static VuiBar Current { get; internal set; }

        /// <summary>
        /// Whether the bar is listening for a voice command.
        /// </summary>
        public bool IsActiveListening { get; private set; }

        internal void SetActiveListening(bool listening)
        {
            this.IsActiveListening = listening;
            if (this.ActiveListeningChanged != null)
            {
                this.ActiveListeningChanged(this, new VuiActiveListeningChangedEventArgs(listening));
            }
        }
    }
}
