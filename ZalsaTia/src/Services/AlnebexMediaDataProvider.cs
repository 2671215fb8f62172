/*
 * Maps requests for topics, shows, episodes, clips, movies, featured items and search onto calls
 * to the AlnebexService singleton, then turns the returned data into MediaModelCollection results
 * delivered through callbacks. Subclasses supply the feed URLs, and the methods here add query
 * parameters for season filter, free-only, page range, total count and season list. Most list
 * methods wrap the caller's success callback in a lambda that trims to a requested count, converts
 * the items with the Convert* methods called on this object, and records a total. The paged
 * methods make two service calls in a fixed order: first the total for the filtered feed, then the
 * requested page. The exception callback is passed through unchanged to the service.
 */
using System;
using System.Collections.Generic;
using SeldaRel;
using SeldaRel.Models;
using SeldaRel.Services;
using ZalsaTia.Models;
using ZalsaTia.Models.Topic;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Models;
using System.Linq;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Declares no fields, so each request's state lives only in the URL string built for that call
    /// and in the lambdas that capture it.
    /// </summary>
    public abstract class AlnebexMediaDataProvider : BaseServiceDataProvider, IAlnebexMediaDataProvider
    {
        #region ALNEBEX-specific abstract methods

        /// <summary>
        /// Every parameter appended to these URLs begins with "&amp;", so each returned URL is
        /// expected to already contain a query part.
        /// </summary>
        public abstract string GetEpisodeFeedUrl(string showName);
        /// <summary>
        /// Feeds every clip method here, including GetClipSeasonFeedUrl.
        /// </summary>
        public abstract string GetClipFeedUrl(string showName);
        /// <summary>
        /// Used by GetVideoByTitleId to fetch one video.
        /// </summary>
        public abstract string GetEpisodeByTitleIdUrl(string titleId);
        public abstract string GetShowTitleFeedUrl(string titleId);

        #endregion

        #region ALNEBEX-specific code

        /// <summary>
        /// The service returns a single VideoData, which is wrapped in a one-item list, so the
        /// collection's total is always 1.
        /// </summary>
        public virtual void GetVideoByTitleId(string titleId, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<VideoData> successCallback = (VideoData video) =>
            {
                var vidList = new List<MediaContentModel>();
                vidList.Add(this.Convert(video));
                var collection = new MediaModelCollection(vidList, vidList.Count);

                onSuccessCallback(collection);
            };

            var episodeUrl = GetEpisodeByTitleIdUrl(titleId);
            AlnebexService.Instance.GetVideoData(episodeUrl, successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Loads all videos that share the program's series and season, or its topic, by choosing
        /// the fetch from the program's VideoType.
        /// </summary>
        public void GetVideoListForProgram(EpisodeModel program, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            // The type stays Undefined unless the program is one of the two video model types, and
            // Undefined reaches the default case and throws.
            var videoType = VideoType.Undefined;
            if (program is AlnebexVideoModel)
            {
                videoType = (program as AlnebexVideoModel).VideoType;
            }
            else if (program is AlnebexTopicVideoModel)
            {
                videoType = (program as AlnebexTopicVideoModel).VideoType;
            }

            switch (videoType)
            {
                case VideoType.Episode:
                case VideoType.EpisodicShort:
                    // A program with no series name gets an empty collection at once, and no
                    // service call is made.
                    if (string.IsNullOrEmpty(program.SeriesName))
                    {
                        onSuccessCallback(new MediaModelCollection(0));
                        break;
                    }

                    // The filter carries EFilterType.Season and the program's SeasonNumber.
                    // GetAllEpisodesForShow adds the season query parameters only when the
                    // filter's Value is Season and its Tag is non-null.
                    var episodeOpts = new LoadOptions
                    {
                        Filter = new LabelValueItem("Filter", EFilterType.Season, program.SeasonNumber)
                    };
                    GetAllEpisodesByShowName(episodeOpts, program.SeriesName, onSuccessCallback, onExceptionCallback);
                    break;
                case VideoType.Clip:
                case VideoType.DigitalShort:
                    // Clips follow the same rule as episodes: no series name means an immediate
                    // empty result.
                    if (string.IsNullOrEmpty(program.SeriesName))
                    {
                        onSuccessCallback(new MediaModelCollection(0));
                        break;
                    }

                    var clipOpts = new LoadOptions
                    {
                        Filter = new LabelValueItem("Filter", EFilterType.Season, program.SeasonNumber)
                    };
                    GetAllClipsByShowName(clipOpts, program.SeriesName, onSuccessCallback, onExceptionCallback);
                    break;
                case VideoType.TopicVideo:
                    // A count of 0 means no trimming, so the whole topic list is searched for the
                    // program's parent topic title.
                    this.GetTopics(0, x =>
                    {
                        // Matching compares Title exactly against ParentTopicName, so it is
                        // case-sensitive.
                        var matchingModels = x.MediaModels.Where(model => model.Title == (program as AlnebexTopicVideoModel).ParentTopicName).ToList();
                        // This indexes the first match directly and casts it to AlnebexTopicModel,
                        // so a topic list with no matching title throws here.
                        this.ConvertTopicVideoData((matchingModels[0] as AlnebexTopicModel).TopicVideoData, x2 =>
                        {
                            // ConvertTopicVideoData runs synchronously and makes no service call,
                            // which is why no exception callback is passed to it.
                            onSuccessCallback(x2);
                        });
                    }, onExceptionCallback);

                    break;
                case VideoType.Film:
                    // A movie belongs to no series, so it completes with an empty collection.
                    onSuccessCallback(new MediaModelCollection(0));
                    break;
                default:
                    // Any video type other than the six handled above, including None, throws.
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Appending "&amp;get_total" makes the service return a count instead of items. The string
        /// parameter is local, so the caller's own URL variable keeps its value, and the paged
        /// methods rely on that when they add the range afterwards.
        /// </summary>
        public virtual void GetTitleFeedTotalNumber(string feedUrl, Action<int> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            feedUrl += "&get_total";
            AlnebexService.Instance.GetTitleFeedTotalNumber(feedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// A numOfTopics below 1 keeps every topic; otherwise only the first numOfTopics are
        /// converted.
        /// </summary>
        public virtual void GetTopics(int numOfTopics, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<TopicData>> successCallback = (topicList) =>
            {
                // The total passed on is the full feed count, not the trimmed count. For example,
                // 12 topics with numOfTopics 5 give 5 models and a total of 12.
                IList<TopicData> tempTopicList = (numOfTopics < 1) ? topicList : topicList.Take<TopicData>(numOfTopics).ToList();
                var collection = new MediaModelCollection(this.ConvertTopicData(tempTopicList), topicList.Count);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetTopics(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Completes synchronously. The total equals the number of topic videos supplied.
        /// </summary>
        public virtual void ConvertTopicVideoData(List<TopicVideoData> topics, Action<MediaModelCollection> onSuccessCallback)
        {
            var collection = new MediaModelCollection(this.ConvertVideoData(topics), topics.Count);

            onSuccessCallback(collection);
        }

        /// <summary>
        /// Uses the same pattern as GetTopics. A count below 1 keeps all shows, and the total is
        /// always the feed's full length.
        /// </summary>
        public virtual void GetShows(int numOfVideos, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<ShowData>> successCallback = (videoList) =>
            {
                IList<ShowData> tempVideoList = (numOfVideos < 1) ? videoList : videoList.Take<ShowData>(numOfVideos).ToList();
                var collection = new MediaModelCollection(this.ConvertShowData(tempVideoList), videoList.Count);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetShows(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Keeps only shows whose Network equals the argument exactly, then orders them as ranked
        /// shows first and unranked shows after.
        /// </summary>
        public virtual void GetShowsForNetwork(string network, int numOfVideos, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<ShowData>> successCallback = (videoList) =>
            {
                IEnumerable<ShowData> netGroup = videoList.Where(show => show.Network == network);
                // Shows with DisplayIndex below DefaultDisplayIndex are ranked and sorted ascending;
                // every other show is kept in feed order and placed after them.
                IOrderedEnumerable<ShowData> rank = netGroup.Where(w => w.DisplayIndex < ShowData.DefaultDisplayIndex).OrderBy(o => o.DisplayIndex);

                // Except uses set semantics with ShowData's equality, so it also drops duplicates.
                // For example, indexes 3, default and 1 give the order 1, 3, then the
                // default-indexed show.
                IEnumerable<ShowData> unranked = netGroup.Except(rank);
                IEnumerable<ShowData> rankedShows = rank.Concat(unranked);

                List<ShowData> tempVideoList = (numOfVideos < 1) ? rankedShows.ToList() : rankedShows.Take(numOfVideos).ToList();
                // The total counts only this network's shows. netGroup is re-enumerated over
                // videoList each time it is used.
                var collection = new MediaModelCollection(this.ConvertShowData(tempVideoList), netGroup.Count());

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetShows(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Matches ShowID case-insensitively through ToLowerInvariant on both sides.
        /// </summary>
        public virtual void GetShowById(string titleId, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<ShowData>> successCallback = (videoList) =>
            {
                MediaModelCollection collection = null;
                var query = videoList.Where(show => show.ShowID.ToLowerInvariant() == titleId.ToLowerInvariant()).ToList();
                // When no show matches, the callback receives null rather than an empty
                // collection, so callers must check for null.
                if (query.Count() > 0)
                {
                    // The total is given as 1 even if several shows match, although every match is
                    // converted.
                    collection = new MediaModelCollection(this.ConvertShowData(query), 1);
                }

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetShows(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Free-only is applied twice: as the "&amp;is_behind_wall=false" URL parameter and as the
        /// flag passed to the collection.
        /// </summary>
        public virtual void GetEpisodesForShow(int numOfVideos, bool freeEpisodesOnly, string episodeFeedUrl, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<VideoData>> successCallback = (videoList) =>
            {
                // A numOfVideos below 1 keeps all episodes. The total is the returned list's
                // length before trimming.
                IList<VideoData> tempVideoList = (numOfVideos < 1) ? videoList : videoList.Take<VideoData>(numOfVideos).ToList();
                var collection = new MediaModelCollection(this.ConvertVideoData(tempVideoList), videoList.Count, freeEpisodesOnly);

                onSuccessCallback(collection);
            };

            if (freeEpisodesOnly)
            {
                episodeFeedUrl += "&is_behind_wall=false";
            }

            AlnebexService.Instance.GetEpisodesForShow(episodeFeedUrl, successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Resolves the show name to the subclass's episode feed URL and delegates.
        /// </summary>
        public virtual void GetEpisodesByShowName(int numOfVideos, bool freeEpisodesOnly, string showName, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            var episodeFeedUrl = GetEpisodeFeedUrl(showName);

            GetEpisodesForShow(numOfVideos, freeEpisodesOnly, episodeFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// Builds the URL in a fixed order: season filter, then free-only, then the total request,
        /// and finally the page range inside the total's callback.
        /// </summary>
        public virtual void GetPagedEpisodesForShow(int startIndex, int size, bool freeEpisodesOnly, LoadOptions options, string episodeFeedUrl, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            if (options != null && options.Filter != null && (EFilterType)options.Filter.Value == EFilterType.Season && options.Filter.Tag != null)
            {
                episodeFeedUrl += "&filter_by=season&filter_value=" + options.Filter.Tag.ToString();
            }

            if (freeEpisodesOnly)
            {
                episodeFeedUrl += "&is_behind_wall=false";
            }

            GetTitleFeedTotalNumber(episodeFeedUrl, num =>
            {
                // The range is 1-based and inclusive. startIndex 0 with size 20 gives
                // "&range=1-20", and startIndex 20 gives "21-40". Because it is added only after
                // the total request, the count covers the whole filtered feed, not just this page.
                episodeFeedUrl += string.Format("&range={0}-{1}", startIndex + 1, startIndex + size);

                Action<IList<VideoData>> successCallback = (videoList) =>
                {
                    // The total comes from the earlier get_total call (num), not from the page
                    // length.
                    var collection = new MediaModelCollection(this.ConvertVideoData(videoList), num, freeEpisodesOnly);
                    onSuccessCallback(collection);
                };

                AlnebexService.Instance.GetEpisodesForShow(episodeFeedUrl, successCallback, onExceptionCallback);
            }, onExceptionCallback);
        }

        public virtual void GetPagedEpisodesByShowName(int startIndex, int size, bool freeEpisodesOnly, LoadOptions options, string showName, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            var episodeFeedUrl = GetEpisodeFeedUrl(showName);

            GetPagedEpisodesForShow(startIndex, size, freeEpisodesOnly, options, episodeFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// Returns every matching episode without trimming, so the total equals the number
        /// returned.
        /// </summary>
        public virtual void GetAllEpisodesForShow(LoadOptions options, string episodeFeedUrl, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            if (options != null && options.Filter != null && (EFilterType)options.Filter.Value == EFilterType.Season && options.Filter.Tag != null)
            {
                episodeFeedUrl += "&filter_by=season&filter_value=" + options.Filter.Tag.ToString();
            }

            Action<IList<VideoData>> successCallback = (videoList) =>
            {
                var collection = new MediaModelCollection(this.ConvertVideoData(videoList), videoList.Count);
                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetEpisodesForShow(episodeFeedUrl, successCallback, onExceptionCallback);
        }

        public virtual void GetAllEpisodesByShowName(LoadOptions options, string showName, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            var episodeFeedUrl = GetEpisodeFeedUrl(showName);

            GetAllEpisodesForShow(options, episodeFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// The season list is handed to the caller as raw strings, with no model conversion.
        /// </summary>
        public virtual void GetEpisodeSeasonsByShowName(string showName, Action<IList<string>> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            string episodeSeasonFeedUrl = GetEpisodeSeasonFeedUrl(showName);

            AlnebexService.Instance.GetEpisodeSeasonsForShow(episodeSeasonFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// The season feed is the episode feed plus "&amp;get_season".
        /// </summary>
        public virtual string GetEpisodeSeasonFeedUrl(string showName)
        {
            return GetEpisodeFeedUrl(showName) + "&get_season";
        }

        /// <summary>
        /// A numOfVideos below 1 returns every item. The total is always the untrimmed list length.
        /// </summary>
        public virtual void GetJustAddedVideos(int numOfVideos, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<VideoData>> successCallback = (videoList) =>
            {
                IList<VideoData> tempVideoList = (numOfVideos < 1) ? videoList : videoList.Take<VideoData>(numOfVideos).ToList();
                MediaModelCollection collection = new MediaModelCollection(this.ConvertVideoData(tempVideoList), videoList.Count);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetJustAdded(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Follows the same trim-then-convert pattern as GetJustAddedVideos.
        /// </summary>
        public virtual void GetMovies(int numOfVideos, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<VideoData>> successCallback = (videoList) =>
            {
                IList<VideoData> tempVideoList = (numOfVideos < 1) ? videoList : videoList.Take<VideoData>(numOfVideos).ToList();
                var collection = new MediaModelCollection(this.ConvertVideoData(tempVideoList), videoList.Count);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetMovies(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Unlike the episode methods, clip methods have no free-only option.
        /// </summary>
        public virtual void GetClipsForShow(int numOfVideos, string clipFeedUrl, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<VideoData>> successCallback = (videoList) =>
            {
                var tempVideoList = (numOfVideos < 1) ? videoList : videoList.Take<VideoData>(numOfVideos).ToList();
                MediaModelCollection collection = new MediaModelCollection(this.ConvertVideoData(tempVideoList), videoList.Count);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetClipsForShow(clipFeedUrl, successCallback, onExceptionCallback);
        }

        public virtual void GetClipsByShowName(int numOfVideos, string showName, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            var clipFeedUrl = GetClipFeedUrl(showName);

            GetClipsForShow(numOfVideos, clipFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// Mirrors GetPagedEpisodesForShow without the free-only parameter. The season filter is
        /// added before the total request, so the count and the page both use it.
        /// </summary>
        public virtual void GetPagedClipsForShow(int startIndex, int size, LoadOptions options, string clipFeedUrl, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            if (options != null && options.Filter != null && (EFilterType)options.Filter.Value == EFilterType.Season && options.Filter.Tag != null)
            {
                clipFeedUrl += "&filter_by=season&filter_value=" + options.Filter.Tag.ToString();
            }

            GetTitleFeedTotalNumber(clipFeedUrl, num =>
            {
                // This is the same 1-based inclusive range as for episodes, and it is appended
                // only after the count request.
                clipFeedUrl += string.Format("&range={0}-{1}", startIndex + 1, startIndex + size);

                Action<IList<VideoData>> successCallback = (videoList) =>
                {
                    var collection = new MediaModelCollection(this.ConvertVideoData(videoList), num);
                    onSuccessCallback(collection);
                };

                AlnebexService.Instance.GetClipsForShow(clipFeedUrl, successCallback, onExceptionCallback);
            }, onExceptionCallback);
        }

        public virtual void GetPagedClipsByShowName(int startIndex, int size, LoadOptions options, string showName, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            var clipFeedUrl = GetClipFeedUrl(showName);

            GetPagedClipsForShow(startIndex, size, options, clipFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// Applies only the optional season filter and returns every clip, with the total equal to
        /// the number returned.
        /// </summary>
        public virtual void GetAllClipsForShow(LoadOptions options, string clipFeedUrl, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            if (options != null && options.Filter != null && (EFilterType)options.Filter.Value == EFilterType.Season && options.Filter.Tag != null)
            {
                clipFeedUrl += "&filter_by=season&filter_value=" + options.Filter.Tag.ToString();
            }

            Action<IList<VideoData>> successCallback = (videoList) =>
            {
                var collection = new MediaModelCollection(this.ConvertVideoData(videoList), videoList.Count);
                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetClipsForShow(clipFeedUrl, successCallback, onExceptionCallback);
        }

        public virtual void GetAllClipsByShowName(LoadOptions options, string showName, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            var clipFeedUrl = GetClipFeedUrl(showName);

            GetAllClipsForShow(options, clipFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        /// <summary>
        /// The clip season feed is the clip feed plus "&amp;get_season", returned as raw strings.
        /// </summary>
        public virtual void GetClipSeasonsByShowName(string showName, Action<IList<string>> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            string clipSeasonFeedUrl = GetClipSeasonFeedUrl(showName);

            AlnebexService.Instance.GetClipSeasonsForShow(clipSeasonFeedUrl, onSuccessCallback, onExceptionCallback);
        }

        public virtual string GetClipSeasonFeedUrl(string showName)
        {
            return GetClipFeedUrl(showName) + "&get_season";
        }

        /// <summary>
        /// Trims the featured list when numOfVideos is 1 or more. The total is always the full feed
        /// count.
        /// </summary>
        public virtual void GetFeaturedItems(int numOfVideos, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null)
        {
            Action<IList<FeaturedData>> successCallback = (videoList) =>
            {
                var tempVideoList = (numOfVideos < 1) ? videoList : videoList.Take<FeaturedData>(numOfVideos).ToList();
                var collection = new MediaModelCollection(this.ConvertFeaturedData(tempVideoList), videoList.Count);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetFeaturedItems(successCallback, onExceptionCallback);
        }

        /// <summary>
        /// Paging is passed to the service through startIndex and size, so no trimming happens
        /// here. The onExceptionCallback has no default value, so callers must supply it.
        /// </summary>
        public virtual void GetSearchItems(string query, int startIndex, int size, EFilterType FilterParam, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback)
        {
            Action<SearchDataList<SearchData>> successCallback = (searchList) =>
            {
                var tempSearchList = searchList.SearchList;
                // The total is the service-reported MaxSearchResults, not the length of this page.
                var collection = new MediaModelCollection(this.ConvertSearchData(tempSearchList), searchList.MaxSearchResults);

                onSuccessCallback(collection);
            };

            AlnebexService.Instance.GetSearchItems(query, startIndex, size, FilterParam, successCallback, onExceptionCallback);
        }

        #endregion
    }

}
