namespace ALTEVEL.Xbox.UI.AEShow
{
    using ALTEVEL.Xbox.UI;

    /// <summary>
    /// View implementation.
    /// </summary>
    public partial class AEShowView : AECoreView
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public AEShowView()
        {
            // Builds the layout, which is a single eight-tile grid of videos.
            this.InitializeComponent();
        }
    }
}
