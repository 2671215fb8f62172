/*
 * Code-behind that only builds the topic list-layout item from its XAML.
 */
namespace ZalsaTia.UI.SharedItemViews.Topic
{
    public partial class TopicListLayoutItemView
    {
        public TopicListLayoutItemView()
        {
            this.InitializeComponent();
        }
    }
}
