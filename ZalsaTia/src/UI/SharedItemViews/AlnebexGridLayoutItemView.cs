using System.Windows;
using System.Windows.Controls;
using ZalsaTia.Controls.Vui;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Controls;

namespace ZalsaTia.UI.SharedItemViews
{
    /// <summary>
    /// Base for grid tiles that hide their text while voice listening is active and may lock their
    /// thumbnail to a 2:3 ratio.
    /// </summary>
    public abstract class AlnebexGridLayoutItemView : AlnebexCoreView
    {
        public AlnebexGridLayoutItemView()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (VuiUtils.IsVuiBarAvailable)
            {
                // Unsubscribes so the shared VuiBar does not keep unloaded tiles alive or keep
                // updating them.
                Microsoft.Xbox.Controls.VuiBar.Current.ActiveListeningChanged -= VuiActiveListening_Changed;
            }
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (VuiUtils.IsVuiBarAvailable)
            {
                // Applied once right away so a tile loaded during listening starts in the right
                // state; the handler does not use its arguments.
                VuiActiveListening_Changed(null, null);
                // IsVuiBarAvailable alone does not rule out a null Current, so it is checked
                // before subscribing.
                if (Microsoft.Xbox.Controls.VuiBar.Current != null)
                {
                    Microsoft.Xbox.Controls.VuiBar.Current.ActiveListeningChanged += VuiActiveListening_Changed;
                }
            }

            // Both the flag and a non-null control are required; subclasses keep the defaults
            // false and null unless they override both.
            if (ForceThumbnailRatio && ThumbnailControl != null)
            {
                AlnebexControlHelper.ForceControlRatio(ThumbnailControl);
            }
        }

        /// <summary>
        /// Update item's UI when state of listening changes
        /// </summary>
        public abstract void UpdateViewOnVuiChanged();

        /// <summary>
        /// Define if thumbnail has ratio 2/3 (with mandatory 160x240 size). When true, use AlnebexControlHelper.ForceControlRatio to force control to 2/3 (on animation)
        /// </summary>
        public virtual bool ForceThumbnailRatio
        {
            get { return false; }
        }

        /// <summary>
        /// Return thumbnail control used (with ForceThumbnailRatio to true)
        /// </summary>
        public virtual Control ThumbnailControl
        {
            get { return null; }
        }

        private void VuiActiveListening_Changed(object sender, VuiActiveListeningChangedEventArgs e)
        {
            UpdateViewOnVuiChanged();
        }
    }
}
