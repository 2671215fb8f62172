/*
 * Featured grid item whose title and subtitle become invisible while voice listening is active.
 * The base view calls this update on load and whenever listening changes.
 */
using Microsoft.Xbox.Controls;
using System.Windows;

namespace ZalsaTia.UI.SharedItemViews.Featured
{
    public partial class FeaturedGridLayoutItemView : AlnebexGridLayoutItemView
    {
        public FeaturedGridLayoutItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Update item's UI when state of listening changes
        /// </summary>
        public override void UpdateViewOnVuiChanged()
        {
            ItemTitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
            Subtitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
        }
    }
}
