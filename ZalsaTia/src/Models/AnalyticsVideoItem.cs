/*
 * Wraps one episode and formats its data into the strings an analytics report uses: brand-prefixed
 * category and clip titles, season and episode labels, form and fast-follow names, a duration
 * rounded to five seconds, and flag strings. Episode values are read live on each property access,
 * while chapter, ad, autoplay, full-screen, offset, watch time and player name are plain values
 * the caller sets.
 */
namespace ZalsaTia.Models {
    using SeldaRel;
    using ZalsaTia.Models.Video;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Services;
    using System;

    public class AnalyticsVideoItem {
        AlnebexEpisodeModel _episode;
        /// <summary>
        /// The episode is not checked for null here; every episode-based property dereferences it
        /// on each read.
        /// </summary>
        public AnalyticsVideoItem(AlnebexEpisodeModel episode) {
            _episode = episode;
            // Falls back to the IoC container when ServerSettings is still null; BrandPrefix, and
            // through it Category and VideoClipTitle, need it to be set.
            if (ServerSettings == null)
            {
                ServerSettings = IoC.Get<IServerSettings>();
            }
        }

        [Inject]
        private IServerSettings ServerSettings {get;set;}

        private string BrandPrefix
        {
            get { return ServerSettings.AnalyticsBrandPrefix; }
        }

        private string VideoTitle
        {
            get { return _episode.Title; }
        }

        private string SeriesTitle
        {
            get { return _episode.SeriesName; }
        }

        public string VideoClipTitle
        {
            get
            {
                string title = !String.IsNullOrEmpty(VideoTitle) ? VideoTitle : "NoTitle";
                // Example: prefix "Brand", series "Show" and title "Pilot" give
                // "Brand:Show:Pilot"; an empty title gives "Brand:Show:NoTitle", and an empty
                // series gives "Brand:NoCategory:Pilot".
                return String.Format("{0}:{1}", Category, title);
            }
        }

        public string Category
        {
            get
            {
                string category = !String.IsNullOrEmpty(SeriesTitle) ? SeriesTitle : "NoCategory";
                return String.Format("{0}:{1}", BrandPrefix, category);
            }
        }

        public Boolean IsLongForm { get { return _episode.IsLongForm; } }

        public string VideoFormType
        {
            get { return IsLongForm ? "Longform" : "Shortform"; }
        }

        public string Season
        {
            get
            {
                // Zero or negative season numbers give "None", while 3 gives "Season 3";
                // EpisodeNumber follows the same rule.
                var season = _episode.SeasonNumber > 0 
                    ? String.Format("Season {0}", _episode.SeasonNumber) 
                    : "None";
                return season;
            }
        }

        public string MediaType { get { return _episode.MediaType; } }

        public string Chapter { get; set; }

        public string EpisodeNumber
        {
            get
            {
                var episode = _episode.Number > 0 
                    ? String.Format("Episode {0}", _episode.Number) 
                    : "None";
                return episode;
            }
        }

        public string BrandedSubCategory { get; set; }

        public FastFollowType FastFollowType
        {
            get
            {
                return _episode.IsFastFollow;
            }
        }

        /// <summary>
        /// Any value other than Archive or FastFollow is reported as "Shortform".
        /// </summary>
        public string FastFollowName
        {
            get
            {
                switch (FastFollowType)
                {
                    case FastFollowType.Archive : 
                        return "Archive";
                    case FastFollowType.FastFollow : 
                        return "FastFollow";
                    default : 
                        return "Shortform";

                }
            }
        }

        public Boolean IsAutoPlay { get; set; }

        public string AutoPlay
        {
            get { return IsAutoPlay ? "Autoplay" : "NonAutoplay"; }
        }

        public int Duration
        {
            get
            {
                // Rounds total seconds to the nearest multiple of 5: 62 s gives 60 and 63 s gives
                // 65. Math.Round uses banker's rounding here, so 62.5 s (12.5 units) gives 60
                // while 67.5 s (13.5 units) gives 70.
                return Convert.ToInt32(Math.Round(_episode.Duration.TotalSeconds / 5, 0) * 5);
            }
        }

        public Boolean IsFullScreen { get; set; }

        public string FullScreen
        {
            get { return IsFullScreen ? "Fullscreen" : "NonFullscreen"; }
        }

        public string AdvertiserName { get; set; }

        public string AdDuration { get; set; }

        public string AdTitle { get; set; }

        public string IsBehindWall
        {
            get
            {
                // Reported as the string "1" when the episode is behind the wall, otherwise "0".
                return _episode.IsBehindWall ? "1" : "0";
            }
        }

        public string PPLID
        {
            get { return _episode.ProgramId; }
        }

        public TimeSpan Offset { get; set; }

        public TimeSpan TimeWatched { get; set; }

        public string PlayerName { get; set; }
    }
}
