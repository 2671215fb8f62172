/*
 * Code-behind for a view that derives from AECoreView and only loads its XAML-defined components
 * in its constructor.
 */
namespace ALTEVEL.Xbox.UI.AEJustAdded
{
    using ZalsaTia.Services;
    using ALTEVEL.Xbox.UI;

    /// <summary>
    /// View implementation.
    /// </summary>
    public partial class AEJustAddedView : AECoreView
    {
        public AEJustAddedView()
        {
            this.InitializeComponent();
        }
    }
}
