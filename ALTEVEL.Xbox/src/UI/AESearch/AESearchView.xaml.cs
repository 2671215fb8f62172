namespace ALTEVEL.Xbox.UI.AESearch
{
    using ALTEVEL.Xbox.UI;

    /// <summary>
    /// View implementation.
    /// </summary>
    public partial class AESearchView : AECoreView
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AESearchView()
        {
            // Builds the layout, which contains the search grid control.
            this.InitializeComponent();
        }
    }
}
