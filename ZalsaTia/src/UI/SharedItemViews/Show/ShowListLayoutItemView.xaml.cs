/*
 * When loaded, an item view for a show in a list layout applies
 * AlnebexControlHelper.ForceControlRatio to its parental-controlled image.
 */
using System.Windows;
using ZalsaTia.Helpers;

namespace ZalsaTia.UI.SharedItemViews.Show
{
    public partial class ShowListLayoutItemView : AlnebexCoreView
    {
        public ShowListLayoutItemView()
        {
            InitializeComponent();

            Loaded += OnLoaded;
        }

        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            AlnebexControlHelper.ForceControlRatio(ParentalControlledImage);
        }
    }
}
