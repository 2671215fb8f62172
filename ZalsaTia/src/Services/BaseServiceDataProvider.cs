/*
 * Turns data records of several kinds into MediaContentModel instances for derived classes. Four
 * single-item Convert overloads each wrap one input type in its matching Alnebex model. The list
 * converters loop over an input list and pass each entry to the overload that the generic
 * constraint selects at compile time. The search converter first copies each hit into a new
 * VideoData or ShowData so it can reuse those same overloads. No state is kept between calls, so
 * the methods can be called in any order.
 */
using SeldaRel;
using SeldaRel.Models;
using ZalsaTia.Models.Featured;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Topic;
using ZalsaTia.Models.Video;
using Microsoft.Xbox.Samples.Video.Models;
using System.Collections.Generic;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Has no fields, so derived classes can call its protected converters directly, with no setup
    /// call needed first.
    /// </summary>
    public class BaseServiceDataProvider
    {
        #region Video Converters

        /// <summary>
        /// The single-item converters return null for null input.
        /// </summary>
        protected MediaContentModel Convert(TopicData topic)
        {
            MediaContentModel newItem = null;

            if (topic != null)
            {
                newItem = new AlnebexTopicModel(topic);
            }

            return newItem;
        }

        protected MediaContentModel Convert(ShowData show)
        {
            MediaContentModel newItem = null;

            if (show != null)
            {
                newItem = new AlnebexShowModel(show);
            }

            return newItem;
        }

        protected MediaContentModel Convert(BaseVideoData video)
        {
            MediaContentModel newItem = null;

            if (video != null)
            {
                // Base video data of any other subtype converts to null and is skipped by the list
                // converters.
                if (video is VideoData)
                {
                    newItem = new AlnebexVideoModel(video as VideoData);
                }
                else if (video is TopicVideoData)
                {
                    newItem = new AlnebexTopicVideoModel(video as TopicVideoData);
                }
            }
            return newItem;
        }

        protected MediaContentModel Convert(FeaturedData featuredItem)
        {
            MediaContentModel newItem = null;

            if (featuredItem != null)
            {
                newItem = new AlnebexFeaturedModel(featuredItem);
            }

            return newItem;
        }

        /// <summary>
        /// Unlike the other list converters, null results are added, so a null entry in the input
        /// becomes a null model.
        /// </summary>
        protected List<MediaContentModel> ConvertShowData<T>(IList<T> videos) where T : ShowData
        {
            List<MediaContentModel> newVideos = new List<MediaContentModel>();
            if (videos != null)
            {
                foreach (T video in videos)
                {
                    // T is constrained to ShowData, so this call binds to Convert(ShowData) at
                    // compile time and never reaches another overload, whatever subtype T is.
                    MediaContentModel newVideo = this.Convert(video);
                    newVideos.Add(newVideo);
                }
            }

            return newVideos;
        }

        /// <summary>
        /// A null input list gives an empty list, never null.
        /// </summary>
        protected List<MediaContentModel> ConvertVideoData<T>(IList<T> videos) where T : BaseVideoData
        {
            List<MediaContentModel> newVideos = new List<MediaContentModel>();
            if (videos != null)
            {
                foreach (T video in videos)
                {
                    // Binds to Convert(BaseVideoData), whose runtime type checks pick the model.
                    // For example, [VideoData, null, TopicVideoData] gives two models, because the
                    // null entry and any unmatched subtype both convert to null and are left out.
                    MediaContentModel newVideo = this.Convert(video);
                    if (newVideo != null)
                    {
                        newVideos.Add(newVideo);
                    }
                }
            }

            return newVideos;
        }

        protected List<MediaContentModel> ConvertTopicData<T>(IList<T> topics) where T : TopicData
        {
            List<MediaContentModel> newVideos = new List<MediaContentModel>();
            if (topics != null)
            {
                foreach (T video in topics)
                {
                    // Convert(TopicData) returns null only for a null entry, so this check removes
                    // only null entries and keeps the order of the rest.
                    MediaContentModel newVideo = this.Convert(video);
                    if (newVideo != null)
                    {
                        newVideos.Add(newVideo);
                    }
                }
            }

            return newVideos;
        }

        protected List<MediaContentModel> ConvertFeaturedData<T>(IList<T> featuredItems) where T : FeaturedData
        {
            List<MediaContentModel> newFeaturedItems = new List<MediaContentModel>();
            if (featuredItems != null)
            {
                foreach (T featuredItem in featuredItems)
                {
                    // As with topics, only null entries are dropped. For example, [FeaturedData,
                    // null] gives a one-item list.
                    MediaContentModel newFeatureItem = this.Convert(featuredItem);
                    if (newFeatureItem != null)
                    {
                        newFeaturedItems.Add(newFeatureItem);
                    }
                }
            }

            return newFeaturedItems;
        }

        protected List<MediaContentModel> ConvertSearchData<T>(IList<T> searchItems) where T : SearchData
        {
            List<MediaContentModel> newSearchItems = new List<MediaContentModel>();
            if (searchItems != null)
            {
                foreach (T searchItem in searchItems)
                {
                    // Null hits are skipped before VideoType is read, since reading it on a null
                    // item would throw.
                    if (searchItem != null)
                    {
                        MediaContentModel model = null;

                        // Six video types map to a video model; Show maps to a show model; any
                        // other type is dropped.
                        if (searchItem.VideoType == VideoType.Episode
                            || searchItem.VideoType == VideoType.Clip
                            || searchItem.VideoType == VideoType.Film
                            || searchItem.VideoType == VideoType.LinearEpisode
                            || searchItem.VideoType == VideoType.LinearClip
                            || searchItem.VideoType == VideoType.LinearPromo)
                        {
                            // Search hits are first copied into a fresh VideoData so the shared
                            // Convert overload builds the model.
                            VideoData newVideoData = new VideoData();
                            newVideoData.ReadFromSearchData(searchItem);

                            // The runtime type of newVideoData is exactly VideoData, so
                            // Convert(BaseVideoData) builds an AlnebexVideoModel here rather than
                            // returning null.
                            model = this.Convert(newVideoData);
                        }

                        // A hit cannot match both checks, so at most one model is built per hit.
                        // For example, hits of type Clip, Show and a type outside these seven give
                        // two models, a video model and then a show model, in input order.
                        if (searchItem.VideoType == VideoType.Show)
                        {
                            ShowData newShowData = new ShowData();
                            newShowData.ReadFromSearchData(searchItem);

                            model = this.Convert(newShowData);
                        }

                        // Only unmatched types leave model null here, since both branches above
                        // pass a non-null object to Convert.
                        if (model != null)
                        {
                            newSearchItems.Add(model);
                        }
                    }
                }
            }

            return newSearchItems;
        }
        #endregion
    }
}
