namespace Microsoft.Xbox.Samples.Video.Controls.MasterPage
{
    /// <summary>
    /// The app's root visual: the top bar (gamer pictures and tag), the frame the navigation
    /// service shows the pages in, and the bottom bar.
    /// </summary>
    public partial class MasterPage
    {
        public MasterPage()
        {
            InitializeComponent();
        }
    }
}
