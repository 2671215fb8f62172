// Stand-in for Adobe Pass clientless AdobePassClientless.Models.ContentRatingType: the rating system sent with an authorization request. The app casts the framework's Microsoft.Xbox.Samples.Video.Models.ContentRatingType to it by number (AlnebexAuthenticationProvider.GetAppToken), so the values below must stay equal to the framework enum's.
namespace AdobePassClientless.Models
{
    /// <summary>
    /// The rating system of a content rating. Same members and values as the framework's
    /// Microsoft.Xbox.Samples.Video.Models.ContentRatingType (the app casts one to the other).
    /// </summary>
    public enum ContentRatingType
    {
        /// <summary>Film ratings (G, PG, PG-13, R, NC-17).</summary>
        MPAA = 0,

        /// <summary>US television ratings (TV-Y ... TV-MA).</summary>
        USA = 1,
    }
}
