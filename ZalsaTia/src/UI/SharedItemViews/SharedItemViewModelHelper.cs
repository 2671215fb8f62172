/*
 * Extension method that picks an item view model for a content model by testing its runtime type
 * in a fixed order. Each match resolves a view model from the IoC container, assigns the model to
 * it and returns it, so a model that fits several of the tested types takes the first matching
 * branch. Episode models are further split by VideoType into episode and clip view models.
 */
using ZalsaTia.Models.Bookmark;
using ZalsaTia.Models.Featured;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Topic;
using ZalsaTia.Models.Video;
using ZalsaTia.UI.SharedItemViews.Bookmark;
using ZalsaTia.UI.SharedItemViews.Featured;
using ZalsaTia.UI.SharedItemViews.Show;
using ZalsaTia.UI.SharedItemViews.Topic;
using ZalsaTia.UI.SharedItemViews.Video;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Time;
using Microsoft.Xbox.Samples.Video.UI;
using System.Windows.Controls;

namespace ZalsaTia.UI.SharedItemViews
{
    public static class SharedItemViewModelHelper
    {
        /// <summary>
        /// Resolved once, when the class is first initialized, and shared by all calls.
        /// </summary>
        private static ITimeService timeService = IoC.Get<ITimeService>();

        /// <summary>
        /// For null content every as cast yields null, so the method returns null.
        /// </summary>
        public static CoreViewModel GetContentItemViewModel(this CoreModel content)
        {
            AlnebexTopicVideoModel topicVideoModel = content as AlnebexTopicVideoModel;
            if (topicVideoModel != null)
            {
                TopicVideoItemViewModel topicvideoViewModel = IoC.Get<TopicVideoItemViewModel>();
                topicvideoViewModel.VideoModel = topicVideoModel;
                return topicvideoViewModel;
            }

            var episodeModel = content as EpisodeModel;
            if (episodeModel != null)
            {
                // If an EpisodeModel is not a AlnebexVideoModel, this cast yields null and the
                // VideoType read below throws.
                var model = episodeModel as AlnebexVideoModel;
                // Episodes, live events and films all use EpisodeItemViewModel; only the view
                // model type differs from the clip branch below.
                if(model.VideoType == SeldaRel.VideoType.Episode || model.VideoType == SeldaRel.VideoType.LiveEvent || model.VideoType == SeldaRel.VideoType.Film)
                {
                    EpisodeItemViewModel episodeViewModel = IoC.Get<EpisodeItemViewModel>();
                    episodeViewModel.VideoModel = model;
                    return episodeViewModel;
                }
                // Episode models whose VideoType is neither episode, live event, film, clip nor promo
                // clip fall through to the later checks and can end up returning null.
                if (model.VideoType == SeldaRel.VideoType.Clip || model.VideoType == SeldaRel.VideoType.PromoClip)
                {
                    // Clips and promo clips share ClipItemViewModel.
                    ClipItemViewModel clipViewModel = IoC.Get<ClipItemViewModel>();
                    clipViewModel.VideoModel = model;
                    return clipViewModel;
                }
            }

            AlnebexFeaturedModel alnebexFeaturedModel = content as AlnebexFeaturedModel;
            if(alnebexFeaturedModel != null)
            {
                FeaturedItemViewModel featuredViewModel = IoC.Get<FeaturedItemViewModel>();
                featuredViewModel.FeaturedModel = alnebexFeaturedModel;
                return featuredViewModel;
            }

            var seriesModel = content as SeriesModel;
            if (seriesModel != null)
            {
                ShowItemViewModel showViewModel = IoC.Get<ShowItemViewModel>();
                // The as cast leaves ShowModel null when a SeriesModel is not a AlnebexShowModel.
                showViewModel.ShowModel = seriesModel as AlnebexShowModel;
                return showViewModel;
            }

            AlnebexTopicModel topicModel = content as AlnebexTopicModel;
            if(topicModel != null)
            {
                TopicItemViewModel topicViewModel = IoC.Get<TopicItemViewModel>();
                topicViewModel.TopicModel = topicModel;
                return topicViewModel;
            }

            // Bookmark models are tested last, so a bookmark that also fits an earlier type takes
            // that branch instead.
            AlnebexBookmarkModel bookmarkModel = content as AlnebexBookmarkModel;
            if(bookmarkModel!=null)
            {
                BookmarkItemViewModel bookmarkViewModel = IoC.Get<BookmarkItemViewModel>();
                bookmarkViewModel.BookmarkModel = bookmarkModel;
                return bookmarkViewModel;
            }

            // Reached for null content and for types that none of the checks match, so callers
            // receive null rather than an exception.
            return null;
        }
    }
}
