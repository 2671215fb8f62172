using System;

namespace SeldaRel.Services
{
    /// <summary>
    /// A class that is used to keep track of any cached response data and when the data was last refreshed, and when the data was last accessed by the user
    /// </summary>
    class CachedResponseData
    {
        // last data retrieval data time limit in minutes
        private const double CACHE_REFRESH_TIME_LIMIT_MINUTES = 20;
        // cache data lifetime since the last access from this current app instance
        private const double CACHE_PURGE_LIFETIME_MINUTES = 5;

        /// <summary>
        /// Property to get and set the cache time limit timespan.  That is the max time that a cache item is good before it will need to be refreshed.
        /// </summary>
        public static TimeSpan CacheTimeLimit { get; set; }

        /// <summary>
        /// Property to get and set the cached item lifetime since the last access.
        /// </summary>
        public static TimeSpan CachePurgeLifetime { get; set; }

        /// <summary>
        /// Property to get and set when this object was last accessed
        /// </summary>
        public DateTime LastAccess { get; set; }

        /// <summary>
        /// Property to get and set when this object was last refreshed
        /// </summary>
        public DateTime LastRefresh { get; set; }

        /// <summary>
        /// Property to get and set the actual cached data we received from the last web service request
        /// </summary>
        public ResponseData Data { get; set; }

        /// <summary>
        /// The limits are static and settable, so any change applies to every cache entry from then
        /// on. Defaults are 20 minutes for CacheTimeLimit and 5 minutes for CachePurgeLifetime.
        /// </summary>
        static CachedResponseData()
        {
            // In TryGetCachedResponseData, LastAccess is refreshed only while an entry is no older
            // than this limit, so older entries are evicted sooner.
            CacheTimeLimit = TimeSpan.FromMinutes(CACHE_REFRESH_TIME_LIMIT_MINUTES);
            CachePurgeLifetime = TimeSpan.FromMinutes(CACHE_PURGE_LIFETIME_MINUTES);
        }
    }
}
