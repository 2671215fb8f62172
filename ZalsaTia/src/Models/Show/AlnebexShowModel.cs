/*
 * Adapts a ShowData record to the SeriesModel shape, reading id, title, description, network,
 * tune-in text and image addresses straight from the wrapped record. Episode and clip feed
 * addresses come from the media data provider, keyed on the show id and worked out again on each
 * read. The remaining series members are plain auto-properties that start at their default values
 * and are filled in by whoever builds the model.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using SeldaRel.Models;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using ZalsaTia.Helpers;

namespace ZalsaTia.Models.Show
{
    public class AlnebexShowModel : SeriesModel
    {
        private ShowData _show;
        /// <summary>
        /// The field initializer runs on every construction, so the container must already have
        /// this provider registered before any show model is created.
        /// </summary>
        private IAlnebexMediaDataProvider MediaDataProvider = IoC.Get<IAlnebexMediaDataProvider>();

        public AlnebexShowModel(ShowData show)
        {
            this._show = show;
        }

        public override string Id
        {
            get { return _show.ShowID; }
            set { throw new NotImplementedException(); }
        }

        public override string MediaAssetId
        {
            // MediaAssetIdPrefix acts as a composite format string with "TVSeries" as argument 0
            // and the show id as argument 1; for example a prefix of "{0}:{1}" with id "42" gives
            // "TVSeries:42".
            get { return string.Format(CultureInfo.InvariantCulture, IoC.Get<IServerSettings>().MediaAssetIdPrefix, "TVSeries", Id); }
            set { throw new NotImplementedException(); }
        }

        public override string Title
        {
            get { return _show.DetailTitle; }
            set { throw new NotImplementedException(); }
        }

        public override string Description
        {
            get { return _show.DetailDescription; }
            set { throw new NotImplementedException(); }
        }

        public override Uri Thumbnail
        {
            // The grid thumbnail passes true as the second argument, while BackgroundImage passes
            // false for the same helper.
            get { return AlnebexMediaHelper.GetImageUri(_show.GridImageUrl, true); }
            set { throw new NotImplementedException(); }
        }

        public string EpisodeFeedUrl
        {
            // Not cached: every read calls the provider again with the current ShowID, as does
            // ClipFeedUrl below.
            get { return MediaDataProvider.GetEpisodeFeedUrl(_show.ShowID); }
        }

        public string ClipFeedUrl
        {
            get { return MediaDataProvider.GetClipFeedUrl(_show.ShowID); }
        }

        public string TuneInTime
        {
            get { return _show.TuneInInfo; }
        }

        public string Network
        {
            get { return _show.Network; }
        }

        public string GridTitle
        {
            get { return _show.GridTitle; }
        }

        public Uri BackgroundImage
        {
            get { return AlnebexMediaHelper.GetImageUri(_show.BackgroundImageUrl, false); }
        }

        public override int SeasonCount { get; set; }

        public override int EpisodeCount { get; set; }

        public override List<EpisodeModel> Episodes { get; set; }

        public override bool HasSubtitles { get; set; }

        public override double StarRating { get; set; }

        public override List<CategoryModel> Categories { get; set; }

        public override List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        public override int ReleaseYear { get; set; }

        public override string PublisherName { get; set; }

        public override Uri PublisherLogo { get; set; }

        public override Uri PosterArt { get; set; }

        public override string Language { get; set; }

        public override bool HighDef { get; set; }
    }
}
