/*
 * Subclasses VideoItemViewModel without adding members and only calls its parameterless
 * constructor.
 */
namespace ZalsaTia.UI.SharedItemViews.Video
{
    public class TopicVideoItemViewModel : VideoItemViewModel
    {
        public TopicVideoItemViewModel()
            : base()
        {
        }
    }
}
