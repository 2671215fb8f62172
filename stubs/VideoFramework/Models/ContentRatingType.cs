// Stand-in for the video framework's ContentRatingType (Microsoft.Xbox.Samples.Video.Models): the rating system of a content rating. The app casts it by number to Adobe Pass's ContentRatingType (stubs/Host/AdobePass), so the values match that enum's.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The rating system of a rating.
    /// </summary>
    public enum ContentRatingType
    {
        /// <summary>Film ratings (G ... NC-17).</summary>
        MPAA = 0,

        /// <summary>US television ratings (TV-Y ... TV-MA).</summary>
        USA = 1
    }
}
