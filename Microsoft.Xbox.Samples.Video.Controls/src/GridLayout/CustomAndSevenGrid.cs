using System.Windows.Controls;

namespace Microsoft.Xbox.Samples.Video.Controls.GridLayout
{
    /// <summary>
    /// A grid of seven item tiles after one custom tile (its layout is the template's).
    /// </summary>
    public class CustomAndSevenGrid : ItemsControl
    {
        public CustomAndSevenGrid()
        {
            DefaultStyleKey = typeof(CustomAndSevenGrid);
        }
    }
}
