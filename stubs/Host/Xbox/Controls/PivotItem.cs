// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.PivotItem: one page of a pivot, with its header.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// A page of a pivot: content with a header.
    /// </summary>
    public class PivotItem : ContentControl
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(
            "Header", typeof(object), typeof(PivotItem), null);

        public PivotItem()
        {
        }

        public object Header
        {
            get { return this.GetValue(HeaderProperty); }
            set { this.SetValue(HeaderProperty, value); }
        }
    }
}
