// Stand-in for the video framework's EpisodeModel (Microsoft.Xbox.Samples.Video.Models): an episode of a series, with its place in the series, its video and its parental rating.
using System;

namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// An episode of a series.
    /// </summary>
    public abstract class EpisodeModel : ProgramModel
    {
        protected EpisodeModel()
        {
            // Episodes are television: their ratings are US TV ratings unless set otherwise.
            this.ContentRatingType = ContentRatingType.USA;
        }

        public abstract int Number { get; set; }

        public abstract string SeriesName { get; set; }

        public abstract int SeasonNumber { get; set; }

        public abstract Uri Video { get; set; }

        public abstract ThumbnailData VideoThumbnailData { get; set; }

        /// <summary>
        /// The rating's type; with ParentalRatingSystem and ParentalRating it is the rating the
        /// parental controls check.
        /// </summary>
        public ContentRatingType ContentRatingType { get; set; }

        public abstract int ParentalRatingSystem { get; set; }

        /// <summary>
        /// The rating's level; -1 is unrated.
        /// </summary>
        public abstract int ParentalRating { get; set; }

        public abstract string AdvertisingId { get; set; }

        public abstract decimal PurchasePrice { get; set; }

        public abstract decimal RentalPrice { get; set; }

        public abstract PurchasingContentType PurchasingContentType { get; set; }
    }
}
