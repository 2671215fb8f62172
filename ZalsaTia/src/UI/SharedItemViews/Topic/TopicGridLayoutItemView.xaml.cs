using Microsoft.Xbox.Controls;
using System.Windows;

namespace ZalsaTia.UI.SharedItemViews.Topic
{
    public partial class TopicGridLayoutItemView : AlnebexGridLayoutItemView
    {
        public TopicGridLayoutItemView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Update item's UI when state of listening changes
        /// </summary>
        public override void UpdateViewOnVuiChanged()
        {
            // Only the title hides during active listening; there is nothing else on the tile to
            // hide.
            ItemTitle.Opacity = VuiBar.Current.IsActiveListening ? 0 : 1;
        }
    }
}
