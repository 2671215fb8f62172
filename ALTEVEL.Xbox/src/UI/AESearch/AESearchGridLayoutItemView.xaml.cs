/*
 * Hides the search history text while the voice bar is actively listening and shows it again
 * otherwise. The view subscribes to ActiveListeningChanged on Loaded and unsubscribes on Unloaded,
 * and only does so when VuiUtils reports the bar is available.
 */
using System.Windows;
using ZalsaTia.Controls.Vui;
using Microsoft.Xbox.Controls;


namespace ALTEVEL.Xbox.UI.AESearch
{
    public partial class AESearchGridLayoutItemView : AECoreView
    {
        public AESearchGridLayoutItemView()
        {
            InitializeComponent();
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            if (VuiUtils.IsVuiBarAvailable)
            {
                VuiBar.Current.ActiveListeningChanged -= VuiActiveListeningChanged;
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if (VuiUtils.IsVuiBarAvailable)
            {
                // Applies the current listening state at load, before any change event arrives.
                UpdateViewOnVuiChanged();

                if (VuiBar.Current != null)
                {
                    VuiBar.Current.ActiveListeningChanged += VuiActiveListeningChanged;
                }
            }
        }

        void VuiActiveListeningChanged(object sender, VuiActiveListeningChangedEventArgs e)
        {
            UpdateViewOnVuiChanged();
        }

        private void UpdateViewOnVuiChanged()
        {
            if (VuiBar.Current.IsActiveListening)
            {
                // Opacity 0 hides the text but keeps its layout space, so the grid does not shift
                // while listening.
                SearchHistoryText.Opacity = 0;
            }
            else
            {
                SearchHistoryText.Opacity = 1;
            }
        }
    }
}
