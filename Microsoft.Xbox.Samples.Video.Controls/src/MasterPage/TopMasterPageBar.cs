using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    /// <summary>
    /// The bar across the top of a page (its look is its template's). Its search button raises
    /// SearchButtonClick.
    /// </summary>
    public class TopMasterPageBar : Control
    {
        public TopMasterPageBar()
        {
            DefaultStyleKey = typeof(TopMasterPageBar);
        }

        public event RoutedEventHandler SearchButtonClick;
    }
}
