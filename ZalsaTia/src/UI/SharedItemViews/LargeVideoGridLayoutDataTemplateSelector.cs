/*
 * Template selector for large grid layouts: episode and topic video items both map to
 * VideoGridLayoutItemLargeView, and featured items map to FeaturedGridLayoutItemLargeView.
 */
namespace ZalsaTia.UI.SharedItemViews {
    using System;
    using ZalsaTia.Models.Video;
    using ZalsaTia.UI.SharedItemViews.Video;
    using ZalsaTia.UI.SharedItemViews.Show;

    public class LargeVideoGridLayoutDataTemplateSelector : VideoGridLayoutDataTemplateSelector {
        protected override Type EpisodeItemViewType { get { return typeof(VideoGridLayoutItemLargeView); } }
        protected override Type TopicVideoItemViewType { get { return typeof(VideoGridLayoutItemLargeView); } }
        protected override Type FeaturedItemViewType { get { return typeof(FeaturedGridLayoutItemLargeView); } }
    }
}
