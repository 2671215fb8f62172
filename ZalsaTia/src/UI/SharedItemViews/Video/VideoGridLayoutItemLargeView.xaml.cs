/*
 * Large video grid item view that hides only its title while VuiBar.Current is actively listening,
 * always forces the thumbnail ratio, and uses ParentalControlledImage as its thumbnail control.
 */
namespace ZalsaTia.UI.SharedItemViews.Video
{
    using System.Windows;
    using System.Windows.Controls;

    using ZalsaTia.Services;
    using Microsoft.Xbox.Controls;

    public partial class VideoGridLayoutItemLargeView : AlnebexGridLayoutItemView
    {

        public VideoGridLayoutItemLargeView()
        {
            InitializeComponent();
        }

        public override void UpdateViewOnVuiChanged()
        {
            // Opacity 0 hides the title but keeps its layout space, so the item does not reflow.
            this.ItemTitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
        }

        public override bool ForceThumbnailRatio
        {
            get
            {
                return true;
            }
        }

        public override Control ThumbnailControl
        {
            get { return this.ParentalControlledImage; }
        }
    }
}
