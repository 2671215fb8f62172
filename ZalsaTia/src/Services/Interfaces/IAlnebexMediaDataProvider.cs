/*
 * Declares the media lookups the app can ask for: programs by title id, topics, shows, episodes,
 * clips, seasons, featured, just-added, movies and search. Almost every member returns void and
 * hands its result to a success callback, usually a MediaModelCollection. Most take an exception
 * callback that defaults to null, so callers may leave it out. Episode and clip lookups each come
 * in three shapes (a count, a startIndex and size window, or all). Each shape is keyed either by a
 * feed URL string or by a show name.
 */
using SeldaRel;
using System;
using System.Collections.Generic;
using SeldaRel.Models;
using ZalsaTia.Models;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Services.Interfaces
{
    public interface IAlnebexMediaDataProvider
    {
        /// <summary>
        /// Get a program via its public title id, Mgid.
        /// </summary>
        /// <param name="titleId">Program title id.</param>
        void GetVideoByTitleId(string titleId, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Get videos for a specific program
        /// </summary>
        /// <param name="program">A video program</param>
        void GetVideoListForProgram(EpisodeModel program, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Takes a count of topics, not videos as the other count-based lookups do.
        /// </summary>
        void GetTopics(int numOfTopics, Action<MediaModelCollection> onSuccessCallback, 
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Takes no exception callback, unlike the fetch methods. It starts from a TopicVideoData
        /// list the caller already holds rather than from a count or id.
        /// </summary>
        void ConvertTopicVideoData(List<TopicVideoData> topics, Action<MediaModelCollection> onSuccessCallback);

        void GetShows(int numOfVideos, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Fetch all shows for a given network
        /// </summary>
        /// <param name="network">Network name</param>
        void GetShowsForNetwork(string network, int numOfVideos, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Fetch a single show based on the ID
        /// </summary>
        /// <param name="titleId">The Program various ID</param>
        void GetShowById(string titleId, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Same query as GetEpisodesByShowName, keyed by a feed URL string instead of a show name.
        /// The paged form also takes the freeEpisodesOnly flag.
        /// </summary>
        void GetEpisodesForShow(int numOfVideos, bool freeEpisodesOnly, string episodeFeedUrl,
            Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null);

        void GetEpisodesByShowName(int numOfVideos, bool freeEpisodesOnly, string showName,
            Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Paged form: startIndex and size pick a window, the same start and size pair that
        /// ILoadItems.LoadItems receives. LoadOptions is only taken by the paged and all variants.
        /// </summary>
        void GetPagedEpisodesForShow(int startIndex, int size, bool freeEpisodesOnly, LoadOptions options,
            string episodeFeedUrl, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetPagedEpisodesByShowName(int startIndex, int size, bool freeEpisodesOnly, LoadOptions options,
            string showName, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// The all variants take neither a count nor a window, only LoadOptions and the key.
        /// </summary>
        void GetAllEpisodesForShow(LoadOptions options, string episodeFeedUrl,
            Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null);

        void GetAllEpisodesByShowName(LoadOptions options, string showName,
            Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Returns its string directly. It and GetClipFeedUrl are the only two members that do not
        /// report through a callback.
        /// </summary>
        string GetEpisodeFeedUrl(string showName);

        /// <summary>
        /// Seasons come back as an IList of strings rather than a MediaModelCollection, as in
        /// GetClipSeasonsByShowName.
        /// </summary>
        void GetEpisodeSeasonsByShowName(string showName, Action<IList<string>> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetJustAddedVideos(int numOfVideos, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetMovies(int numOfVideos, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// The clip family mirrors the episode family in count, paged and all shapes, keyed by feed
        /// URL or show name, but has no freeEpisodesOnly flag.
        /// </summary>
        void GetClipsForShow(int numOfVideos, string clipFeedUrl, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetPagedClipsForShow(int startIndex, int size, LoadOptions options, string clipFeedUrl,
            Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null);

        void GetClipsByShowName(int numOfVideos, string showName, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetPagedClipsByShowName(int startIndex, int size, LoadOptions options, string showName,
            Action<MediaModelCollection> onSuccessCallback, Action<Exception> onExceptionCallback = null);

        void GetAllClipsForShow(LoadOptions options, string clipFeedUrl, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetAllClipsByShowName(LoadOptions options, string showName, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        string GetClipFeedUrl(string showName);

        void GetClipSeasonsByShowName(string showName, Action<IList<string>> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        void GetFeaturedItems(int numOfVideos, Action<MediaModelCollection> onSuccessCallback,
            Action<Exception> onExceptionCallback = null);

        /// <summary>
        /// Unlike the other lookups, the error callback here has no default and must be passed.
        /// start and size give a window as in the paged methods.
        /// </summary>
        void GetSearchItems(string query, int start, int size, EFilterType FilterParam, Action<MediaModelCollection> onSuccessCallback, Action<Exception> onErrorCallback);
    }
}
