/*
 * Large featured grid item view that hides its title and subtitle, by setting their opacity to 0,
 * while VuiBar.Current reports active listening, and shows them otherwise.
 */
namespace ZalsaTia.UI.SharedItemViews.Video
{
    using System.Windows;

    using ZalsaTia.Services;
    using Microsoft.Xbox.Controls;

    public partial class FeaturedGridLayoutItemLargeView : AlnebexGridLayoutItemView
    {

        public FeaturedGridLayoutItemLargeView()
        {
            InitializeComponent();
        }

        public override void UpdateViewOnVuiChanged()
        {
            this.ItemTitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
            this.Subtitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
        }
    }
}
