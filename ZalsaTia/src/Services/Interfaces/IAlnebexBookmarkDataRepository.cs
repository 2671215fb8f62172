/*
 * Contract for adding, removing and querying saved bookmarks and viewing-history bookmarks of
 * media content, with query results delivered through callbacks.
 */
using Microsoft.Xbox.Samples.Video.Models;
using System;
using System.Collections.Generic;

namespace ZalsaTia.Services.Interfaces
{
    public interface IAlnebexBookmarkDataRepository
    {
        void AddBookmark(MediaContentModel contentModel);
        void RemoveBookmark(MediaContentModel contentModel);

        void AddHistoryBookmark(MediaContentModel contentModel);
        void ClearHistoryBookmark();
        void RemoveHistoryBookmark(MediaContentModel contentModel);

        bool IsBookmarked(MediaContentModel contentModel);
        /// <summary>
        /// Its callback takes one MediaContentModel, unlike the list callbacks of the app-owner
        /// queries.
        /// </summary>
        void GetBookmarkedContentForAllUsers(Action<MediaContentModel> actionToInvokeWhenResultIsAvailable);
        void GetBookmarkedContentForAppOwner(Action<List<MediaContentModel>> actionToInvokeWhenResultIsAvailable);
        void GetHistoryBookmarkedContentForAppOwner(Action<List<MediaContentModel>> actionToInvokeWhenResultIsAvailable);
    }
}
