/*
 * Code-behind for a show tile in a grid. It reports that its thumbnail ratio should be forced,
 * names the parental-controlled image as that thumbnail, and hides text during voice listening.
 */
using ZalsaTia.Controls.Vui;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Controls;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using System.Windows;
using System.Windows.Controls;

namespace ZalsaTia.UI.SharedItemViews.Show
{
	public partial class ShowGridLayoutItemView : AlnebexGridLayoutItemView
    {
        public ShowGridLayoutItemView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Uses opacity, so the hidden title and subtitle keep their layout space; VuiBar.Current
        /// must be non-null here.
        /// </summary>
        public override void UpdateViewOnVuiChanged()
        {
            bool show = VuiBar.Current.IsActiveListening ? false : true;
           
            ItemTitle.Opacity = show ? 1 : 0;
            Subtitle.Opacity = show ? 1 : 0;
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
