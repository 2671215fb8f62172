using System.Windows;
using System.Windows.Controls;


namespace ALTEVEL.Xbox.UI.AEWatchlist
{
    /// <summary>
    /// The watchlist view
    /// </summary>
    public partial class AEWatchlistView : AECoreView
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AEWatchlistView"/> class.
        /// </summary>
        public AEWatchlistView()
        {
            // Builds the watchlist tree, including the empty-message text and the grid named in
            // the XAML.
            this.InitializeComponent();
        }
    }
}
