namespace ZalsaTia.UI.SignInAssociate
{
    /// <summary>
    /// Define the associated succeed view model
    /// </summary>
    /// <seealso cref="Microsoft.Xbox.Samples.Video.UI.CoreView" />
    public partial class AssociateSucceededView : AlnebexCoreView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssociateSucceededView" /> class.
        /// </summary>
        public AssociateSucceededView()
        {
            this.InitializeComponent();
            // Focus must follow InitializeComponent, because HomeButton exists only once the XAML
            // is loaded. It gives the controller a focused starting button.
            this.HomeButton.Focus();
        }
    }

}
