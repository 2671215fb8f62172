/*
 * Holds one search result read from JSON. ReadFromJsonToken lets the base class read the outer
 * token first, then takes its "data" token and fills each property from a key. Date strings become
 * DateTime through DataHelper, and the rating passes through DataHelper.GetRating. The video URI
 * is built only when an HLS URL is present. The video type is chosen last, from the asset type or
 * from the MRSS length type read earlier.
 */
using SeldaRel.Helpers;
using SeldaRel.Services;
using Newtonsoft.Json.Linq;
using System;

namespace SeldaRel.Models
{
    /// <summary>
    /// Only ReadFromJsonToken sets these properties, and all but IsLongForm have private setters,
    /// so outside code can change only IsLongForm after a read.
    /// </summary>
    public class SearchData : JsonResponseData
    {
        public string AdType { get; private set; }
        public DateTime AirDate { get; private set; }
        public string AssetType { get; private set; }
        public DateTime AuthenticationEndDate { get; private set; }
        public DateTime AuthenticationStartDate { get; private set; }
        public DateTime AvailableDate { get; private set; }
        public string CuePoints { get; private set; }
        public string Description { get; private set; }
        public string Duration { get; private set; }
        public int EpisodeNumber { get; private set; }
        public DateTime ExpirationDate { get; private set; }
        public string GridImageUrl { get; private set; }
        public bool IsBehindWall { get; private set; }
        public bool IsCloseCaption { get; private set; }
        public bool IsLongForm { get; set; }
        public string Network { get; private set; }
        public string OmnitureTag { get; private set; }
        public DateTime OriginalAirDate { get; private set; }
        public string ProgramId { get; private set; }
        public string Rating { get; private set; }
        public int SeasonNumber { get; private set; }
        public string SeriesTitle { get; private set; }
        public string SeriesName { get; private set; }
        public string StillImageUrl { get; private set; }
        public string ThePlatformId { get; private set; }
        public string ThumbnailUrl { get; private set; }
        public string Title { get; private set; }
        public string TuneInInfo { get; private set; }
        public Uri VideoUri { get; private set; }
        public VideoType VideoType { get; private set; }
        public string BackgroundImageUrl { get; private set; }

        /// <summary>
        /// Read from mrss_length_type and kept private; it is used only to pick VideoType when the
        /// asset is not a show.
        /// </summary>
        private string MrssLengthType { get; set; }

        public override void ReadFromJsonToken(JToken baseToken)
        {
            // The base read runs on the whole token before the fields below are taken from its
            // "data" child.
            base.ReadFromJsonToken(baseToken);
            var token = TokenValueAsToken(baseToken, "data");

            AdType = ArrayValueAsString(token, "ad_type");
            // Each date field arrives as a string and is converted by
            // DataHelper.ConvertToDateTime, so a missing key yields whatever that helper returns.
            AirDate = DataHelper.ConvertToDateTime(ArrayValueAsString(token, "air_date"));
            // The key read here is asset_type_ret, and its value decides VideoType at the end of
            // this method.
            AssetType = ArrayValueAsString(token, "asset_type_ret");
            AuthenticationEndDate = DataHelper.ConvertToDateTime(ArrayValueAsString(token, "authentication_end_date"));
            AuthenticationStartDate = DataHelper.ConvertToDateTime(ArrayValueAsString(token, "authentication_start_date"));
            AvailableDate = DataHelper.ConvertToDateTime(ArrayValueAsString(token, "available_date"));
            CuePoints = ArrayValueAsString(token, "cue_points");
            Description = ArrayValueAsString(token, "description");
            Duration = ArrayValueAsString(token, "total_video_duration");
            EpisodeNumber = ArrayValueAsInt(token, "episode");
            ExpirationDate = DataHelper.ConvertToDateTime(ArrayValueAsString(token, "expiration_date"));
            GridImageUrl = ArrayValueAsString(token, "grid_image_url");
            IsBehindWall = ArrayValueAsBool(token, "is_behind_wall");
            IsCloseCaption = ArrayValueAsBool(token, "is_close_caption");
            IsLongForm = ArrayValueAsBool(token, "is_long_form");
            MrssLengthType = ArrayValueAsString(token, "mrss_length_type");
            Network = ArrayValueAsString(token, "network");
            OmnitureTag = ArrayValueAsString(token, "omniture_tag");
            OriginalAirDate = DataHelper.ConvertToDateTime(ArrayValueAsString(token, "original_air_date"));
            ProgramId = ArrayValueAsString(token, "program_id");
            Rating = DataHelper.GetRating(ArrayValueAsString(token, "rating"));
            SeasonNumber = ArrayValueAsInt(token, "season");
            SeriesName = ArrayValueAsString(token, "series_name");
            SeriesTitle = ArrayValueAsString(token, "series_title");
            StillImageUrl = ArrayValueAsString(token, "still_image_url");
            ThumbnailUrl = ArrayValueAsString(token, "thumbnail_image_url");
            ThePlatformId = ArrayValueAsString(token, "platform_id");
            Title = ArrayValueAsString(token, "title");
            TuneInInfo = ArrayValueAsString(token, "tune_in_info");
            BackgroundImageUrl = ArrayValueAsString(token, "xbox_background_img_url");

            var uri = ArrayValueAsString(token, "video_url_hls");
            // VideoUri stays null when video_url_hls is null or empty, and a non-empty value that
            // is not an absolute URI makes the Uri constructor throw.
            if (!string.IsNullOrEmpty(uri))
            {
                VideoUri = new Uri(uri);
            }
            // string.Equals here is ordinal and case-sensitive, so only the exact value "SHOW"
            // gives VideoType.Show; "Show" or any other value goes to the length type mapping.
            if (AssetType.Equals("SHOW"))
            {
                VideoType = VideoType.Show;
            }
            else
            {
                // This depends on MrssLengthType being read above, so it must stay after the field
                // reads.
                VideoType = VideoData.GetVideoType(MrssLengthType);
            }
        }


    }
}
