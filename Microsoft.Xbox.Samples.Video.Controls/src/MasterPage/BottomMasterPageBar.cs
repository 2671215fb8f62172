using System.Windows.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    /// <summary>
    /// The bar across the bottom of the app (its look is its template's).
    /// </summary>
    public class BottomMasterPageBar : Control
    {
        public BottomMasterPageBar()
        {
            DefaultStyleKey = typeof(BottomMasterPageBar);
        }
    }
}
