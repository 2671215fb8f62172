/*
 * Code-behind for a video tile in a grid. It reports that its thumbnail ratio should be forced,
 * names the parental-controlled image as that thumbnail, and hides its text while voice listening
 * is active.
 */
using ZalsaTia.Controls.Vui;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.UI;
using System.Windows;
using System.Windows.Controls;

namespace ZalsaTia.UI.SharedItemViews.Video
{
    public partial class VideoGridLayoutItemView : AlnebexGridLayoutItemView
    {
        public VideoGridLayoutItemView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// All three text elements are faded by opacity, so they keep their layout space;
        /// VuiBar.Current must be non-null when this runs.
        /// </summary>
        public override void UpdateViewOnVuiChanged()
        {
            bool show = VuiBar.Current.IsActiveListening ? false : true;
            ShowName.Opacity = show ? 1 : 0;
            ItemTitle.Opacity = show ? 1 : 0;
            SingleTitle.Opacity = show ? 1 : 0;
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
            get
            {
                return this.ParentalControlledImage;
            } 
        }  
    }
}
