// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.Pivot: the tabbed page control; its items are PivotItems and one is always selected.
using System.Windows.Controls.Primitives;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// Tabs (PivotItems, from XAML, Items or ItemsSource). The first one is selected as soon as
    /// there is one; SelectionChanged reports each change.
    /// </summary>
    public class Pivot : Selector
    {
        public Pivot()
        {
        }

        internal override bool SelectsFirstItem
        {
            get { return true; }
        }
    }
}
