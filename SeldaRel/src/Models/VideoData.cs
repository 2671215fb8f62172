/*
 * Maps video JSON, or already parsed search results, onto typed properties. BaseVideoData reads
 * the fields common to video feeds. VideoData calls it first, then adds schedule, access and
 * episode fields, classifies the item from its "mrssLengthType" text, and derives a fast-follow
 * category from two flags. Filling from a SearchData also runs base first and then copies the
 * extended properties.
 */
using System;
using SeldaRel.Helpers;
using SeldaRel.Services;
using Newtonsoft.Json.Linq;

namespace SeldaRel.Models
{
    public abstract class BaseVideoData : JsonResponseData
    {

        public string Description { get; private set; }  // from JSON 'description' key
        public string OmnitureTag { get; private set; }

        public DateTime OriginalAirDate { get; private set; }
        public Uri VideoUri { get; private set; }
        /// <summary>
        /// Protected so that VideoData can replace the value read by the base class.
        /// </summary>
        public string ProgramId { get; protected set; }
        public string Rating { get; private set; }
        public string SiteUrl { get; private set; }
        public string ThumbnailUrl { get; private set; }
        public string Title { get; private set; }

        public int Duration { get; protected set; }

        #region Overrides

        public BaseVideoData() { }

        /// <summary>
        /// Each string field becomes null when its key is absent. Duration falls back to 0 when
        /// "totalVideoDuration" is missing or not numeric.
        /// </summary>
        public override void ReadFromJsonToken(JToken token)
        {
            Description = TokenValueAsString(token, "description");
            OmnitureTag = TokenValueAsString(token, "omnitureTag");
            OriginalAirDate = DataHelper.ConvertToDateTime(TokenValueAsString(token, "originalAirDate"));
            ProgramId = TokenValueAsString(token, "program_id");
            Rating = DataHelper.GetRating(TokenValueAsString(token, "rating"));
            SiteUrl = TokenValueAsString(token, "siteUrl");
            ThumbnailUrl = TokenValueAsString(token, "thumbnailImageURL");
            Title = TokenValueAsString(token, "title");
            VideoUri = GetVideoUri(TokenValueAsString(token, "playURL_HLS"));
            Duration = TokenValueAsInt(token, "totalVideoDuration");
        }

        // base version of reading from search
        public virtual void ReadFromSearchData(SearchData searchData)
        {
            Description = searchData.Description;
            OmnitureTag = searchData.OmnitureTag;
            OriginalAirDate = searchData.OriginalAirDate;
            ProgramId = searchData.ProgramId;
            Rating = searchData.Rating;
            ThumbnailUrl = searchData.ThumbnailUrl;
            Title = searchData.Title;
            VideoUri = searchData.VideoUri;

            // searchData.Duration is text, and a null or unparsable value leaves 0. For example,
            // "95" gives 95 and "1:35" gives 0.
            int duration;
            int.TryParse(searchData.Duration, out duration);

            Duration = duration;
        }

        #endregion

        /// <summary>
        /// A null or empty string gives a null VideoUri. Any other value must be an absolute URI,
        /// or the Uri constructor throws and the rest of ReadFromJsonToken is not reached.
        /// </summary>
        private Uri GetVideoUri(string videoUri)
        {
            Uri uri = null;
            if (!string.IsNullOrEmpty(videoUri))
            {
                uri = new Uri(videoUri);
            }
            return uri;
        }
    }


    public class VideoData : BaseVideoData
    {

        // Properties

        public string AdType { get; private set; } // from JSON "adType" key
        public DateTime AirDate { get; private set; } // from JSON "airDate" key
        public DateTime AuthenticationEndDate { get; private set; } // from JSON "authenticationEndDate" key
        public DateTime AuthenticationStartDate { get; private set; } // from JSON "authenticationStartDate" key
        public DateTime AvailableDate { get; private set; } // from JSON "availableDate" key
        public string CuePoints { get; private set; } // from JSON "cuePoints" key
        public int EpisodeNumber { get; private set; } // from JSON "episode" key
        public DateTime ExpirationDate { get; private set; } // from JSON "expirationDate" key
        public bool IsBehindWall { get; private set; } // from JSON "isBehindWall" key
        public bool IsCloseCaption { get; private set; } // from JSON "isCloseCaption" key
        public bool LongForm { get; private set; } // from JSON "longForm" key
        public string Network { get; private set; } // from JSON "network" key
        public int SeasonNumber { get; private set; } // from JSON "season" key
        public string SeriesName { get; private set; } // from JSON "seriesName" key
        public string StillImageUrl { get; private set; } // from JSON "stillImageURL" key
        public string ThePlatformId { get; private set; } // from JSON "thePlatformId" key
        public VideoType VideoType { get; private set; }
        public string MediaType { get; private set; }

        public FastFollowType FastFollowType { get; private set; }

        /// <summary>
        /// Kept only as the input to GetVideoType.
        /// </summary>
        private string MrssLengthType { get; set; }

        #region Overrides

        public override void ReadFromJsonToken(JToken token)
        {
            // Base fields are read first so that the assignments below win. ProgramId is read
            // again from "programID", which replaces the base's "program_id" value, even with null
            // when "programID" is absent.
            base.ReadFromJsonToken(token);
            AdType = TokenValueAsString(token, "adType");
            AirDate = DataHelper.ConvertToDateTime(TokenValueAsString(token, "airDate"));
            AuthenticationEndDate = DataHelper.ConvertToDateTime(TokenValueAsString(token, "authenticationEndDate"));
            AuthenticationStartDate = DataHelper.ConvertToDateTime(TokenValueAsString(token, "authenticationStartDate"));
            AvailableDate = DataHelper.ConvertToDateTime(TokenValueAsString(token, "availableDate"));
            CuePoints = TokenValueAsString(token, "cuePoints");
            EpisodeNumber = TokenValueAsInt(token, "episode");
            ExpirationDate = DataHelper.ConvertToDateTime(TokenValueAsString(token, "expirationDate"));
            // TokenValueAsBool parses the string form, so JSON true and "true" both count; any
            // other text counts as false.
            IsBehindWall = TokenValueAsBool(token, "isBehindWall");
            IsCloseCaption = TokenValueAsBool(token, "isCloseCaption");
            LongForm = TokenValueAsBool(token, "longForm");

            MrssLengthType = TokenValueAsString(token, "mrssLengthType");
            VideoType = GetVideoType(MrssLengthType);

            Network = TokenValueAsString(token, "network");
            ProgramId = TokenValueAsString(token, "programID");
            SeasonNumber = TokenValueAsInt(token, "season");
            SeriesName = TokenValueAsString(token, "seriesName");
            StillImageUrl = TokenValueAsString(token, "stillImageURL");
            ThePlatformId = TokenValueAsString(token, "thePlatformId");
            MediaType = TokenValueAsString(token, "tvNtvMix");

            // Runs last because the Archive case depends on LongForm, which is set above.
            SetFastFollowType(token);
        }

        /// <summary>
        /// isFastFollow takes precedence over longForm. Otherwise a true longForm gives Archive,
        /// and anything else, including missing flags, gives Shortform. For example, isFastFollow
        /// "false" with longForm true gives Archive.
        /// </summary>
        private void SetFastFollowType(JToken token)
        {
            bool isFastFollow = TokenValueAsBool(token, "isFastFollow");
            
            if (isFastFollow)
            {
                FastFollowType = FastFollowType.FastFollow;
            }
            else if (LongForm)
            {
                FastFollowType = FastFollowType.Archive;
            }
            else
            {
                FastFollowType = FastFollowType.Shortform;
            }
        }

        /// <summary>
        /// Matches four values without regard to case; null, empty or any other text gives
        /// Undefined. For example, "Feature_Film" gives Film and "trailer" gives Undefined.
        /// </summary>
        public static VideoType GetVideoType(string mrssLengthType)
        {
            string mrssTypelowerCase = (mrssLengthType ?? string.Empty).ToLowerInvariant();
            VideoType type = VideoType.Undefined;

            if (mrssTypelowerCase == "episode")
            {
                type = VideoType.Episode;
            }
            else if (mrssTypelowerCase == "clip")
            {
                type = VideoType.Clip;
            }
            else if (mrssTypelowerCase == "feature_film")
            {
                type = VideoType.Film;
            }
            else if (mrssTypelowerCase == "film_clip")
            {
                type = VideoType.FilmClip;
            }

            return type;
        }

        // Version of reading video data from Search
        public override void ReadFromSearchData(SearchData searchData)
        {
            // The base copy runs first, then the extended fields. VideoType is taken ready-made
            // from searchData rather than through GetVideoType.
            base.ReadFromSearchData(searchData);
            AdType = searchData.AdType;
            AirDate = searchData.AirDate;
            AuthenticationEndDate = searchData.AuthenticationEndDate;
            AuthenticationStartDate = searchData.AuthenticationStartDate;
            AvailableDate = searchData.AvailableDate;
            CuePoints = searchData.CuePoints;
            EpisodeNumber = searchData.EpisodeNumber;
            ExpirationDate = searchData.ExpirationDate;
            IsBehindWall = searchData.IsBehindWall;
            IsCloseCaption = searchData.IsCloseCaption;
            LongForm = searchData.IsLongForm;
            VideoType = searchData.VideoType;
            Network = searchData.Network;

            ProgramId = searchData.ProgramId;
            SeasonNumber = searchData.SeasonNumber;

            SeriesName = searchData.SeriesTitle;
            StillImageUrl = searchData.StillImageUrl;

            ThePlatformId = searchData.ThePlatformId;
        }

        #endregion
    }
}
