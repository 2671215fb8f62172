/*
 * Code-behind that only builds the featured list-layout item from its XAML.
 */
namespace ZalsaTia.UI.SharedItemViews.Featured
{
    public partial class FeaturedListLayoutItemView
    {
        public FeaturedListLayoutItemView()
        {
            this.InitializeComponent();
        }
    }
}
