/*
 * Gives the base template selector the grid-layout view type for each content kind, returning
 * fixed types from read-only overrides. Shows, topics, featured items and bookmarks each get their
 * own grid view.
 */
namespace ZalsaTia.UI.SharedItemViews
{
    using System;

    using ZalsaTia.UI.SharedItemViews.Bookmark;
    using ZalsaTia.UI.SharedItemViews.Featured;
    using ZalsaTia.UI.SharedItemViews.Show;
    using ZalsaTia.UI.SharedItemViews.Topic;
    using ZalsaTia.UI.SharedItemViews.Video;

    public class VideoGridLayoutDataTemplateSelector : VideoDataTemplateSelector
    {
        protected override Type ShowItemViewType
        {
            get { return typeof(ShowGridLayoutItemView); }
        }

        /// <summary>
        /// Episodes, clips and topic videos all map to VideoGridLayoutItemView, so a change to that
        /// view affects all three.
        /// </summary>
        protected override Type EpisodeItemViewType
        {
            get { return typeof(VideoGridLayoutItemView); }
        }

        protected override Type ClipItemViewType
        {
            get { return typeof(VideoGridLayoutItemView); }
        }

        protected override Type TopicItemViewType
        {
            get { return typeof(TopicGridLayoutItemView); }
        }

        protected override Type TopicVideoItemViewType
        {
            get { return typeof(VideoGridLayoutItemView); }
        }

        protected override Type FeaturedItemViewType
        {
            get { return typeof(FeaturedGridLayoutItemView); }
        }

        protected override Type BookmarkItemViewType
        {
            get { return typeof(BookmarkGridLayoutItemView); }
        }
    }
}
