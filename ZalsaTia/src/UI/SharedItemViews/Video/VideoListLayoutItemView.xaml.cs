/*
 * Video item view for list layouts; once loaded, it has AlnebexControlHelper force the aspect
 * ratio of its ParentalControlledImage element.
 */
using System.Windows;
using System.Windows.Controls;
using ZalsaTia.Helpers;

namespace ZalsaTia.UI.SharedItemViews.Video
{
    public partial class VideoListLayoutItemView : AlnebexCoreView
    {
        public VideoListLayoutItemView()
        {
            InitializeComponent();

            this.Loaded += OnLoaded;
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
            AlnebexControlHelper.ForceControlRatio(ParentalControlledImage);
        }
    }
}
