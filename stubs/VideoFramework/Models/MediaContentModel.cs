// Stand-in for the video framework's MediaContentModel (Microsoft.Xbox.Samples.Video.Models): a catalog item (show, episode, program, featured tile, bookmark) as the app's models describe it.
using System;
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// An item of the catalog. Each kind of item says where its values come from.
    /// </summary>
    public abstract class MediaContentModel : CoreModel
    {
        public abstract string Id { get; set; }

        public abstract string MediaAssetId { get; set; }

        public abstract string Title { get; set; }

        public abstract string Description { get; set; }

        public abstract string Language { get; set; }

        public abstract string PublisherName { get; set; }

        public abstract double StarRating { get; set; }

        public abstract bool HasSubtitles { get; set; }

        public abstract bool HighDef { get; set; }

        public abstract Uri Thumbnail { get; set; }

        public abstract Uri PosterArt { get; set; }

        public abstract Uri PublisherLogo { get; set; }

        public abstract int ReleaseYear { get; set; }

        public abstract List<CastAndCrewmemberModel> CastAndCrew { get; set; }

        public abstract List<CategoryModel> Categories { get; set; }
    }
}
