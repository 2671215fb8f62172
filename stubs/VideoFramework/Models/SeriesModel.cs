// Stand-in for the video framework's SeriesModel (Microsoft.Xbox.Samples.Video.Models): a series (show) with its seasons and episodes.
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// A series.
    /// </summary>
    public abstract class SeriesModel : MediaContentModel
    {
        public abstract int SeasonCount { get; set; }

        public abstract int EpisodeCount { get; set; }

        public abstract List<EpisodeModel> Episodes { get; set; }
    }
}
