using Microsoft.Xbox.Controls;
using ZalsaTia.Helpers;
using System.Windows;
using System.Windows.Controls;

namespace ZalsaTia.UI.SharedItemViews.Bookmark
{
    public partial class BookmarkGridLayoutItemView : AlnebexGridLayoutItemView
    {
        public BookmarkGridLayoutItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Update item's UI when state of listening changes
        /// </summary>
        public override void UpdateViewOnVuiChanged()
        {
            // Both the title and the show name are hidden while voice listening is active so they
            // do not clash with the voice overlay.
            ItemTitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
            ShowName.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
        }

        /// <summary>
        /// Define if thumbnail has ratio 2/3 (with mandatory 160x240 size). When true, use AlnebexControlHelper.ForceControlRatio to force control to 2/3 (on animation)
        /// </summary>
        public override bool ForceThumbnailRatio
        {
            // Turns on the 2:3 ratio for the parental-controlled image.
            get { return true; }
        }

        /// <summary>
        /// Return thumbnail control used (with ForceThumbnailRatio to true)
        /// </summary>
        public override Control ThumbnailControl
        {
            get { return ParentalControlledImage; }
        }
    }
}
