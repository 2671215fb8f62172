/*
 * Selector for list layouts that maps each item view-model kind to its list-layout view. Episode,
 * clip and topic-video items share VideoListLayoutItemView, while show, topic, featured and
 * bookmark items each get their own view. Because the template cache is keyed by view type, the
 * three video kinds reuse one cached template.
 */
using System;

namespace ZalsaTia.UI.SharedItemViews
{
    public class VideoListLayoutDataTemplateSelector : VideoDataTemplateSelector
    {
        #region Properties

        protected override Type ShowItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Show.ShowListLayoutItemView);
            }
        }

        /// <summary>
        /// Same view as clips and topic videos, so all three render alike in a list.
        /// </summary>
        protected override Type EpisodeItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Video.VideoListLayoutItemView);
            }
        }

        protected override Type ClipItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Video.VideoListLayoutItemView);
            }
        }

        protected override Type TopicItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Topic.TopicListLayoutItemView);
            }
        }

        protected override Type TopicVideoItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Video.VideoListLayoutItemView);
            }
        }

        protected override Type FeaturedItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Featured.FeaturedListLayoutItemView);
            }
        }

        protected override Type BookmarkItemViewType
        {
            get
            {
                return typeof(ZalsaTia.UI.SharedItemViews.Bookmark.BookmarkListLayoutItemView);
            }
        }
        #endregion Properties
    }
}
