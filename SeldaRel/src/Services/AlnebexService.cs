using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using SeldaRel.Models;
using GalaSoft.MvvmLight.Messaging;

namespace SeldaRel.Services
{
    /// <summary>
    /// Single shared instance that fetches the app's feeds, merges identical in-flight requests and
    /// keeps recent responses in a cache shared by every instance.
    /// </summary>
    public class AlnebexService : BaseWebService
    {
        // a dictionary of all the cached data that has been obtained over the service's interface
        private static readonly Dictionary<string, CachedResponseData> allCachedData = new Dictionary<string, CachedResponseData>();
        /// <summary>
        /// Guards allCachedData only; requestingContent and the callback lists have their own.
        /// </summary>
        private static readonly object cacheLock = new object();

        // The singleton instance of the service
        private static AlnebexService _instance = new AlnebexService();
        public static AlnebexService Instance { get { return _instance; } }

        private const string searchReturnFields = "ad_type,air_date,asset_type_ret,authentication_end_date,authentication_start_date,available_date,cue_points,description,episode,expiration_date,grid_image_url,is_behind_wall,is_close_caption,is_long_form,mrss_length_type,network,omniture_tag,original_air_date,platform_id,program_id,rating,season,series_name,series_title,still_image_url,thumbnail_image_url,title,total_video_duration,tune_in_info,video_url_hls,site_url,xbox_background_img_url";

        /// <summary>
        /// URLs with a request in flight, each under the name of the reader that asked for it. While
        /// one is present, further requests of that reader for the URL attach their callback and wait
        /// for the first request instead of starting another download.
        /// </summary>
        protected Dictionary<string, bool> requestingContent = new Dictionary<string, bool>();
        /// <summary>
        /// Set when the configuration feed is read; every feed method that reads a URL from it
        /// needs GetConfiguration to have completed first, or it fails on a null reference.
        /// </summary>
        private AlnebexConfigData configData = null;

        private ServiceCallbacks<AlnebexConfigData> configurationCallbacks = new ServiceCallbacks<AlnebexConfigData>();
        private ServiceCallbacks<IList<FeaturedData>> featuredStandardVideosCallbacks = new ServiceCallbacks<IList<FeaturedData>>();
        private ServiceCallbacks<IList<ShowData>> ShowCallBacks = new ServiceCallbacks<IList<ShowData>>();
        private ServiceCallbacks<IList<TopicData>> TopicCallBacks = new ServiceCallbacks<IList<TopicData>>();
        private ServiceCallbacks<IList<VideoData>> EpisodesForShowCallBacks = new ServiceCallbacks<IList<VideoData>>();
        private ServiceCallbacks<IList<VideoData>> ClipsForShowCallBacks = new ServiceCallbacks<IList<VideoData>>();
        private ServiceCallbacks<IList<ScheduleData>> ScheduleCallBacks = new ServiceCallbacks<IList<ScheduleData>>();
        private ServiceCallbacks<IList<VideoData>> JustAddedCallBacks = new ServiceCallbacks<IList<VideoData>>();
        private ServiceCallbacks<IList<VideoData>> MoviesCallBacks = new ServiceCallbacks<IList<VideoData>>();
        private ServiceCallbacks<VideoData> VideoDataCallBacks = new ServiceCallbacks<VideoData>();
        private ServiceCallbacks<SearchDataList<SearchData>> SearchCallbacks = new ServiceCallbacks<SearchDataList<SearchData>>();
        private ServiceCallbacks<IList<string>> SeasonsDataCallBacks = new ServiceCallbacks<IList<string>>();
        private ServiceCallbacks<int> IntegerDataCallBacks = new ServiceCallbacks<int>();
        private ServiceCallbacks<string> StringDataCallBacks = new ServiceCallbacks<string>();
        private ServiceCallbacks<IList<MvpdData>> MvpdCallBacks = new ServiceCallbacks<IList<MvpdData>>();

        public AlnebexService()
        {
            // The static initializer creates _instance before this check can see it, so any later
            // construction throws and Instance stays the only object.
            if (_instance != null)
            {
                throw new InvalidOperationException("AlnebexService instance already exists");
            }
        }

        /// <summary>
        /// Clears all of the cached data.
        /// </summary>
        public static void ClearCachedData()
        {
            // lock the cache
            lock (cacheLock)
            {
                // clear the cache data
                allCachedData.Clear();
            }
        }

        /// <summary>
        /// The method to call to get the configuration file
        /// </summary>
        /// <param name="onResultResponse">A callback method that receives the configuration object read from the configuration file</param>
        /// <param name="onErrorResponse">A callback method when this call results in an error</param>
        public void GetConfiguration(Action<AlnebexConfigData> onResultResponse, Action<Exception> onErrorResponse = null )
        {
            // The URL is both the request target and the cache key; the same key is used by the
            // callback list and the in-flight set.
            string url = Settings.ServiceConfiguration.ConfigFileUrl;

            // see if the media feed item was already added to the cache
            AlnebexConfigData cachedConfigData;
            if (TryGetCachedResponseData(url, out cachedConfigData) == true)
            {
                // A cache hit answers the caller at once and starts no request, so
                // configurationCallbacks is not touched on this path.
                configData = cachedConfigData;
                CallAction(onResultResponse, configData);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                // configData is replaced only after a successful download, so the feed methods
                // keep using the previous configuration until then.
                var newConfigData = new AlnebexConfigData();
                newConfigData.ReadFromStream(stream);
                configData = newConfigData;
                CacheResponseData(url, configData);
                configurationCallbacks.invokeCallbacks(url, configData);
            };

            // add the callback to the list of the configuration callback
            configurationCallbacks.AddCallback(url, onResultResponse);

            NetworkCredential cred = null;
            // Credentials are attached only when the settings ask for them; otherwise the request
            // goes out without credentials.
            if (Settings.ServiceConfiguration.ConfigRequiresAuth)
            {
                cred = new NetworkCredential(Settings.ServiceConfiguration.ConfigUsername, Settings.ServiceConfiguration.ConfigPassword);
            }

            InvokeRequest(url, cred, onStreamReady, onErrorResponse);
        }

        public void GetFeaturedItems(Action<IList<FeaturedData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            FeaturedDataList<FeaturedData> featuredItems;

            string url = configData.FeatureFeedURL;

            // see if the media feed item was already added to the cache
            if (TryGetCachedResponseData<FeaturedDataList<FeaturedData>>(url, out featuredItems) == true)
            {
                CallAction<IList<FeaturedData>>(onResultResponse, featuredItems.FeaturedItems);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                featuredItems = new FeaturedDataList<FeaturedData>();
                featuredItems.ReadFromStream(stream);
                CacheResponseData(url, featuredItems);
                featuredStandardVideosCallbacks.invokeCallbacks(url, featuredItems.FeaturedItems);
            };

            // add the callback to the list of the featured items callbacks
            featuredStandardVideosCallbacks.AddCallback(url, onResultResponse);

            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetShows(Action<IList<ShowData>> onResultResponse, Action<Exception> onErrorResponse = null) 
        {
            // Stays null on a cache miss; the lambda below assigns it once the stream has been
            // read.
            ShowDataList<ShowData> showItems = null;

            string url = configData.ShowFeedUrl;

            // see if the media feed item was already added to the cache
            if (TryGetCachedResponseData<ShowDataList<ShowData>>(url, out showItems) == true)
            {
                CallAction<IList<ShowData>>(onResultResponse, showItems.Shows);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                showItems = new ShowDataList<ShowData>();
                showItems.ReadFromStream(stream);
                CacheResponseData(url, showItems);
                ShowCallBacks.invokeCallbacks(url, showItems.Shows);
            };

            // add the callback to the list of the show callbacks
            ShowCallBacks.AddCallback(url, onResultResponse);

            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetTopics(Action<IList<TopicData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            TopicDataList<TopicData> topicItems;
            string url = configData.TopicsFeedUrl;

            // see if the media feed item was already added to the cache
            if (TryGetCachedResponseData<TopicDataList<TopicData>>(url, out topicItems) == true)
            {
                CallAction<IList<TopicData>>(onResultResponse, topicItems.Topics);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                topicItems = new TopicDataList<TopicData>();
                topicItems.ReadFromStream(stream);
                CacheResponseData(url, topicItems);
                TopicCallBacks.invokeCallbacks(url, topicItems.Topics);
            };

            // add the callback to the list of the topic callbacks
            TopicCallBacks.AddCallback(url, onResultResponse);

            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        /// <summary>
        /// Episodes, clips, just-added and movies share one loader and differ only in their
        /// callback list, so each kind of list notifies only its own waiters.
        /// </summary>
        public void GetEpisodesForShow(string episodeFeedUrl, Action<IList<VideoData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            GetVideoDataList(episodeFeedUrl, EpisodesForShowCallBacks, onResultResponse, onErrorResponse);
        }

        /// <summary>
        /// Episode and clip seasons share SeasonsDataCallBacks; they stay apart only because they
        /// use different URLs.
        /// </summary>
        public void GetEpisodeSeasonsForShow(string episodeSeasonFeedUrl, Action<IList<string>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            GetSeasonsData(episodeSeasonFeedUrl, onResultResponse, onErrorResponse);
        }

        public void GetClipsForShow(string clipFeedUrl, Action<IList<VideoData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            GetVideoDataList(clipFeedUrl, ClipsForShowCallBacks, onResultResponse, onErrorResponse);
        }

        public void GetClipSeasonsForShow(string clipSeasonFeedUrl, Action<IList<string>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            GetSeasonsData(clipSeasonFeedUrl, onResultResponse, onErrorResponse);
        }

        public void GetJustAdded(Action<IList<VideoData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            GetVideoDataList(configData.JustAddedFeedUrl, JustAddedCallBacks, onResultResponse, onErrorResponse);
        }

        public void GetMovies(Action<IList<VideoData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            GetVideoDataList(configData.MoviesFeedUrl, MoviesCallBacks, onResultResponse, onErrorResponse);
        }

        public void GetTitleFeedTotalNumber(string feedUrl, Action<int> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            // Reads only the "totalNumber" value from the feed. The result is cached under the
            // feed URL, so a feed cached here as another type is fetched again.
            GetIntegerData(feedUrl, "totalNumber", onResultResponse, onErrorResponse);
        }

        public void GetIntegerData(string url, string tokenName, Action<int> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            IntegerData integerData;

            // The cache keys only on the URL. If the entry holds a different ResponseData type,
            // the lookup misses and a successful download replaces that entry.
            if (TryGetCachedResponseData(url, out integerData) == true)
            {
                CallAction<int>(onResultResponse, integerData.Value);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                // The token name decides which value is read. It is not part of the cache key, so
                // two token names used with one URL share a single cached value.
                integerData = new IntegerData(tokenName);
                integerData.ReadFromStream(stream);
                CacheResponseData(url, integerData);
                IntegerDataCallBacks.invokeCallbacks(url, integerData.Value);
            };

            IntegerDataCallBacks.AddCallback(url, onResultResponse);
            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetTextFileContent(string url, Action<string> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            TextFileData textFileData;

            if (TryGetCachedResponseData(url, out textFileData) == true)
            {
                CallAction<string>(onResultResponse, textFileData.Value);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                textFileData = new TextFileData();
                textFileData.ReadFromStream(stream);
                CacheResponseData(url, textFileData);
                StringDataCallBacks.invokeCallbacks(url, textFileData.Value);
            };

            StringDataCallBacks.AddCallback(url, onResultResponse);
            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetSeasonsData(string url, Action<IList<string>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            SeasonsData seasonsData;

            if (TryGetCachedResponseData(url, out seasonsData) == true)
            {
                CallAction<IList<string>>(onResultResponse, seasonsData.SeasonItems);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                seasonsData = new SeasonsData();
                seasonsData.ReadFromStream(stream);
                CacheResponseData(url, seasonsData);
                SeasonsDataCallBacks.invokeCallbacks(url, seasonsData.SeasonItems);
            };

            SeasonsDataCallBacks.AddCallback(url, onResultResponse);
            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetVideoData(string url, Action<VideoData> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            VideoData videoData;

            if (TryGetCachedResponseData(url, out videoData) == true)
            {
                CallAction(onResultResponse, videoData);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                // The feed is parsed as a list and only its first video is kept. Because a single
                // VideoData is cached, GetVideoDataList on the same URL does not match this entry.
                VideoDataList<VideoData> videoItems = new VideoDataList<VideoData>();
                videoItems.ReadFromStream(stream);
                videoData = videoItems.Videos[0];
                CacheResponseData(url, videoData);
                VideoDataCallBacks.invokeCallbacks(url, videoData);
            };

            VideoDataCallBacks.AddCallback(url, onResultResponse);
            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        private void GetVideoDataList(string url, ServiceCallbacks<IList<VideoData>> serviceCallBacks, Action<IList<VideoData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            VideoDataList<VideoData> videoItems;

            if (TryGetCachedResponseData<VideoDataList<VideoData>>(url, out videoItems) == true)
            {
                CallAction<IList<VideoData>>(onResultResponse, videoItems.Videos);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                videoItems = new VideoDataList<VideoData>();
                videoItems.ReadFromStream(stream);
                CacheResponseData(url, videoItems);
                serviceCallBacks.invokeCallbacks(url, videoItems.Videos);
            };

            serviceCallBacks.AddCallback(url, onResultResponse);
            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetSchedule(int networkCode, DateTime startDate, DateTime endDate, Action<IList<ScheduleData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            ScheduleDataList<ScheduleData> scheduleItems;
            // The dates are written as month-day-year with no time, so any two calls on the same
            // days with the same network build the same URL and share a cache entry.
            string url = string.Format("{0}?startdate={1}&enddate={2}&network={3}", configData.ScheduleFeedURL, startDate.ToString("MM-dd-yyyy"), endDate.ToString("MM-dd-yyyy"), networkCode);

            // see if the media feed item was already added to the cache
            if (TryGetCachedResponseData<ScheduleDataList<ScheduleData>>(url, out scheduleItems) == true)
            {
                CallAction<IList<ScheduleData>>(onResultResponse, scheduleItems.ScheduleItems);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                scheduleItems = new ScheduleDataList<ScheduleData>();
                scheduleItems.ReadFromStream(stream);
                CacheResponseData(url, scheduleItems);
                ScheduleCallBacks.invokeCallbacks(url, scheduleItems.ScheduleItems);
            };

            // add the callback to the list of the schedule callbacks
            ScheduleCallBacks.AddCallback(url, onResultResponse);

            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetSearchItems(string query, int startIndex, int size, EFilterType filterType, Action<SearchDataList<SearchData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            // quotes and backslashes are escaped for use inside a quoted search expression
            string quotedQuery = HttpUtility.UrlEncode((query ?? string.Empty).Replace("\\", "\\\\").Replace("'", "\\'"));
            // The "All" filter sends the query with URL encoding only; the quote escaping applies
            // only inside the bq expressions.
            query = HttpUtility.UrlEncode(query);

            string filterPredicate = string.Empty;
            switch(filterType)
            {
                case EFilterType.Shows:
                    filterPredicate = string.Format("bq=(and '{0}' asset_type:'SHOW')", quotedQuery);
                    break;

                case EFilterType.Episodes:
                    filterPredicate = string.Format("bq=(and '{0}' facet_is_long_form:'true')", quotedQuery);
                    break;

                case EFilterType.Clips:
                    filterPredicate = string.Format("bq=(and '{0}' facet_is_long_form:'false')", quotedQuery);
                    break;

                // Any unrecognised filter value falls through to the plain full-text query.
                default:
                case EFilterType.All:
                    filterPredicate = "q=" + query;
                    break;
            }
    
            // Paging values are part of the URL, so each page of results is cached and merged as a
            // separate request.
            string url = string.Format("{0}/search?{1}&return-fields={2}&size={3}&start={4}", configData.SearchEndPoint, filterPredicate, searchReturnFields, size, startIndex);

            SearchDataList<SearchData> videoItems;

            if (TryGetCachedResponseData(url, out videoItems) == true)
            {
                CallAction(onResultResponse, videoItems);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                videoItems = new SearchDataList<SearchData>();
                videoItems.ReadFromStream(stream);
                CacheResponseData(url, videoItems);
                SearchCallbacks.invokeCallbacks(url, videoItems);
            };

            // The whole SearchDataList is passed to callers, not only its items, so callers also
            // get whatever else the list holds.
            SearchCallbacks.AddCallback(url, onResultResponse);
            InvokeRequest(url, onStreamReady, onErrorResponse);
        }

        public void GetMvpdList(Action<IList<MvpdData>> onResultResponse, Action<Exception> onErrorResponse = null)
        {
            MvpdDataList<MvpdData> mvpdList;

            string url = configData.MvpdConfigUrl;

            // see if the media feed item was already added to the cache
            if (TryGetCachedResponseData<MvpdDataList<MvpdData>>(url, out mvpdList) == true)
            {
                CallAction<IList<MvpdData>>(onResultResponse, mvpdList.Mvpds);
                return;
            }

            Action<Stream> onStreamReady = (Stream stream) =>
            {
                mvpdList = new MvpdDataList<MvpdData>();
                mvpdList.ReadFromStream(stream);
                CacheResponseData(url, mvpdList);
                MvpdCallBacks.invokeCallbacks(url, mvpdList.Mvpds);
            };

            // add the callback to the list of the mvpd callbacks
            MvpdCallBacks.AddCallback(url, onResultResponse);

            // Like the configuration feed, the provider list adds credentials only when the
            // settings ask for them.
            NetworkCredential cred = null;
            if (Settings.ServiceConfiguration.MvpdConfigRequiresAuth)
            {
                cred = new NetworkCredential(Settings.ServiceConfiguration.MvpdConfigUsername, Settings.ServiceConfiguration.MvpdConfigPassword);
            }

            InvokeRequest(url, cred, onStreamReady, onErrorResponse);
        }

        /// <summary>
        /// Overload without credentials for feeds that need no login.
        /// </summary>
        protected void InvokeRequest(string url, Action<Stream> onStreamReady, Action<Exception> onErrorResponse)
        {
            InvokeRequest(url, null, onStreamReady, onErrorResponse);
        }

        protected void InvokeRequest(string url, NetworkCredential credentials, Action<Stream> onStreamReady, Action<Exception> onErrorResponse)
        {
            // A request of the same reader for this URL is already running. Its callback was added
            // to that reader's list before this call, so it is answered when that request completes.
            // The error handler of the request that started the download is the one used.
            string requestKey = onStreamReady.Method.Name + url;
            lock (requestingContent)
            {
                if (requestingContent.ContainsKey(requestKey))
                {
                    return;
                }

                // Marked under the same lock as the check, so two threads cannot both start it.
                requestingContent.Add(requestKey, true);
            }

            if (onErrorResponse == null)
            {
                // Without a caller-supplied handler, a failure sends the user to the generic
                // server-error screen.
                onErrorResponse = (Exception Exception) => this.OnErrorResponseDelegate();
            }
            
            Action<Stream> onStreamReadyWrapper = (stream) =>
            {
                try
                {
                    // Parsing, caching and the result callbacks all run inside this try. An
                    // exception thrown by any of them goes to the error handler and not to the
                    // network layer.
                    onStreamReady(stream);
                }
                catch (Exception exception)
                {
                    CallAction(onErrorResponse, exception);
                }
                finally
                {
                    // Always cleared, even when parsing fails, so the next call for this URL can
                    // start a new download.
                    lock (requestingContent)
                    {
                        requestingContent.Remove(requestKey);
                    }
                }
            };

            Action<Exception> onErrorResponseWrapper = (exception) =>
            {
                // Cleared before the error callback runs, so a retry started from that callback is
                // not swallowed as a duplicate.
                lock (requestingContent)
                {
                    requestingContent.Remove(requestKey);
                }
                CallAction(onErrorResponse, exception);
            };           

            // Always a GET with no body or extra parameters; the trailing false is passed to the
            // base InvokeRequest unchanged.
            InvokeRequest(url, RequestMethod.GET, null, null, credentials, onStreamReadyWrapper, onErrorResponseWrapper, false); 
        }

        protected ServiceParameters GetPagingParameters(Pagination pagination)
        {
            IList<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();

            // Both values are formatted with the current culture's integer ToString.
            parameters.Add(new KeyValuePair<string, string>("page", pagination.Page.ToString()));
            parameters.Add(new KeyValuePair<string, string>("pageSize", pagination.PageSize.ToString()));

            return new ServiceParameters(parameters);
        }

        /// <summary>
        /// Attempts to get the CachedResponseData from the cache
        /// </summary>
        /// <typeparam name="T">the type of ResponseData that is stored in the cache</typeparam>
        /// <param name="url">the URI for the web service we have invoked</param>
        /// <param name="data">reference to the last accessed CachedResponseData information for this web service or null</param>
        /// <returns>true if data of the requested type was found in the cache within its time limit, else false</returns>
        protected bool TryGetCachedResponseData<T>(string url, out T data) where T : ResponseData
        {
            // get the current time
            DateTime now = DateTime.Now;

            // declare the cache data
            CachedResponseData cachedData = null;

            // lock the cache
            lock (cacheLock)
            {
                // see if we have cached this request
                if (allCachedData.TryGetValue(url, out cachedData))
                {
                    // get the difference between now and the cached data
                    TimeSpan timeSpan = now - cachedData.LastRefresh;

                    // only update the access time while the item is within the CacheTimeLimit
                    if (timeSpan <= CachedResponseData.CacheTimeLimit)
                    {
                        // update the last time this item has been accessed
                        cachedData.LastAccess = now;
                    }
                    else
                    {
                        // an item past the CacheTimeLimit is a miss, so it is downloaded again
                        cachedData = null;
                    }
                }
            }

            // set the data reference
            data = null;

            // if cacheData was found, try to cast it
            if (cachedData != null)
            {
                // A type mismatch gives null here and so counts as a miss, the same as a missing
                // entry.
                data = cachedData.Data as T;
            }

            // if data is not null then we found data
            return (data != null);
        }


        /// <summary>
        /// Attempts to cache the ResponseData 
        /// </summary>
        /// <param name="url">the URI for the web service we have invoked</param>
        /// <param name="data">the data we received back from the web service call</param>
        protected void CacheResponseData(string url, ResponseData data)
        {
            // get the current time
            DateTime now = DateTime.Now;

            // lock the cache
            lock (cacheLock)
            {
                // An existing entry is replaced, not updated, so both timestamps restart at now
                // for the new data.
                if (allCachedData.ContainsKey(url))
                {
                    allCachedData.Remove(url);
                }

                // add the cached data to the global cache
                allCachedData.Add(url, new CachedResponseData() { LastAccess = now, LastRefresh = now, Data = data });

                // if size of cache is getting too big...
                if (allCachedData.Count > 15)
                {
                    // remove the least recently accessed item from the cache
                    KeyValuePair<string, CachedResponseData> keyValuePair = allCachedData.OrderBy(x => x.Value.LastAccess).First();
                    // Only one entry is evicted per insert. The cache holds at most 15 entries:
                    // adding a 16th removes whichever has the oldest LastAccess, which can be the
                    // one just added if the others share its timestamp.
                    allCachedData.Remove(keyValuePair.Key);
                }
            }
        }

        /// <summary>
        /// default error callback to be used when the code didn't send one
        /// </summary>
        private void OnErrorResponseDelegate()
        {
            // Sent on the shared MVVM Light messenger with title and message from the localization
            // keys and no extra choices for the user.
            Messenger.Default.Send<NavigateToErrorMessage>(new NavigateToErrorMessage(new ErrorData() { Title = Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"), Message = Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage"), ErrorOptionsProvided = ErrorOptions.None }));
        }

        /// <summary>
        /// Appends a query string parameter to the given URL
        /// </summary>
        /// <param name="url">Url to append to</param>
        /// <param name="param">Parameter to append</param>
        /// <returns>Returns a new string url with the appended parameter</returns>
        protected string AppendQueryStringParameter(string url, string param)
        {
            // Checks only for "?", so "a/b" with "x=1" gives "a/b?x=1" and "a/b?y=2" gives
            // "a/b?y=2&x=1". The parameter is appended as given, without encoding.
            return url + (url.Contains("?") ? "&" : "?") + param; 
        }
    }
}
