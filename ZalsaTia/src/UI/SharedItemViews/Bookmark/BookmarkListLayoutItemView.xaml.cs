/*
 * Code-behind that builds the view and, on each Loaded event, passes its parental-controlled image
 * to the helper's ratio forcing.
 */
using System.Windows;

namespace ZalsaTia.UI.SharedItemViews.Bookmark
{
    using ZalsaTia.Helpers;

    public partial class BookmarkListLayoutItemView
    {
        public BookmarkListLayoutItemView()
        {
            InitializeComponent();

            this.Loaded += this.OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AlnebexControlHelper.ForceControlRatio(this.ParentalControlledImage);
        }
    }
}
