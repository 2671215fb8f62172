namespace ALTEVEL.Xbox.UI.VodSettings
{
    using ZalsaTia.Services;

    /// <summary>
    /// View implementation.
    /// </summary>
    public partial class VodSettingsView : AECoreView
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public VodSettingsView()
        {
            // Builds the settings layout, which holds the calibration and sign-in buttons.
            this.InitializeComponent();
        }
    }
}
