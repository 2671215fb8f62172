/*
 * Wraps one VideoData record so it can be used wherever an AlnebexEpisodeModel is expected. Each
 * overridden getter reads the stored record on every call, so nothing is cached apart from what
 * the constructor passes to SetParentalRating. A few getters convert as they read: Duration builds
 * a TimeSpan, Thumbnail goes through AlnebexMediaHelper.GetImageUri, and MediaAssetId combines
 * VideoType and Id using a prefix from IServerSettings. Assigning any overridden property except
 * VideoThumbnailData throws at runtime.
 */
using System;
using System.Globalization;
using SeldaRel;
using SeldaRel.Models;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;

namespace ZalsaTia.Models.Video
{
    /// <summary>
    /// Read-only episode model over a VideoData record; every setter throws.
    /// </summary>
    public class AlnebexVideoModel : AlnebexEpisodeModel
    {
        /// <summary>
        /// Backing record for every getter, assigned only in the constructor; if it is null, each
        /// getter that reads it throws NullReferenceException.
        /// </summary>
        private VideoData _video;

        /// <summary>
        /// The parental rating is taken once, when the model is built.
        /// </summary>
        public AlnebexVideoModel(VideoData video)
        {
            _video = video; 
            // The rating handed to SetParentalRating comes from the record just stored, while
            // ContentRating below reads _video.Rating again on each call.
            SetParentalRating(_video);
        }

        /// <summary>
        /// Read-only here, with no setter override, so callers get the record's Rating string as it
        /// stands at read time.
        /// </summary>
        public override string ContentRating
        {
            get
            {
                return _video.Rating;
            }
        }
        /// <summary>
        /// Maps the record's EpisodeNumber onto the base Number property.
        /// </summary>
        public override int Number
        {
            get
            {
                return _video.EpisodeNumber;
            }
            set
            {
                // Code that fills episode models by assignment will fail on this type, because it
                // only exposes the record.
                throw new NotImplementedException();
            }
        }
        public override string SeriesName
        {
            get
            {
                return _video.SeriesName;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public override int SeasonNumber
        {
            get
            {
                return _video.SeasonNumber;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public override TimeSpan Duration
        {
            get
            {
                // The source duration is in milliseconds; 90000 gives 1 minute 30 seconds.
                return TimeSpan.FromMilliseconds(_video.Duration);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public override Uri Video
        {
            get
            {
                return _video.VideoUri;
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The Id is the platform identifier of the video.
        /// </summary>
        public override string Id
        {
            get
            {
                return PlatformId;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Not an override; Id returns this value, so the two always match.
        /// </summary>
        public string PlatformId
        {
            get
            {
                return _video.ThePlatformId;
            }
        }
        public override string Description
        {
            get
            {
                return _video.Description;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public override Uri Thumbnail
        {
            get
            {
                // Built from ThumbnailUrl on each read through AlnebexMediaHelper.GetImageUri, not
                // stored on the model.
                return AlnebexMediaHelper.GetImageUri(_video.ThumbnailUrl, true);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public override string Title
        {
            get
            {
                return _video.Title;
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        public override string MediaAssetId
        {
            get
            {
                // Example: with a prefix of "{0}/{1}", a show whose Id is 42 yields "TVShow/42"
                // and any other video type yields "TVEpisode/42". IServerSettings is resolved
                // through IoC on every read.
                string entityType = "TVEpisode";
                // Show entries get the show entity type; every other video type is treated as an
                // episode.
                if (this.VideoType == VideoType.Show)
                {
                    entityType = "TVShow";
                }

                // The prefix from server settings is a format string: placeholder 0 takes the
                // entity type and placeholder 1 takes the Id, formatted with the invariant
                // culture.
                return string.Format(CultureInfo.InvariantCulture, IoC.Get<IServerSettings>().MediaAssetIdPrefix, entityType, this.Id);
            }
            set
            {
                throw new NotImplementedException();
            }
        }
        /// <summary>
        /// Not an override; MediaAssetId reads it to choose the entity type.
        /// </summary>
        public VideoType VideoType
        {
            get
            {
                return _video.VideoType;
            }
        }
        /// <summary>
        /// The only settable member; it is stored on the model and not taken from the video data.
        /// </summary>
        public override ThumbnailData VideoThumbnailData { get; set; }

        /// <summary>
        /// AirDate, ExpirationDate and the getters that follow override only get, so no throwing
        /// setter is declared for them here.
        /// </summary>
        public override DateTime AirDate
        {
            get
            {
                return _video.AirDate;
            }
        }
        public override DateTime ExpirationDate
        {
            get
            {
                return _video.ExpirationDate;
            }
        }
        public override bool IsBehindWall
        {
            get
            {
                return _video.IsBehindWall;
            }
        }
        public override bool IsCloseCaption
        {
            get
            {
                return _video.IsCloseCaption;
            }
        }
        public override string CuePoints
        {
            get
            {
                return _video.CuePoints;
            }
        }
        /// <summary>
        /// Reads the record's LongForm flag.
        /// </summary>
        public override bool IsLongForm
        {
            get
            {
                return _video.LongForm;
            }
        }
        public override string MediaType
        {
            get
            {
                return _video.MediaType;
            }
        }
        /// <summary>
        /// Returns the record's FastFollowType value, not a bool.
        /// </summary>
        public override FastFollowType IsFastFollow
        {
            get
            {
                return _video.FastFollowType;
            }
        }
        public override string Network
        {
            get
            {
                return _video.Network;
            }
        }
        public override string SiteUrl
        {
            get
            {
                return _video.SiteUrl;
            }
        }
        /// <summary>
        /// Passes the record's ProgramId through unchanged.
        /// </summary>
        public override string ProgramId
        {
            get
            {
                return _video.ProgramId;
            }
        }
    }
}
