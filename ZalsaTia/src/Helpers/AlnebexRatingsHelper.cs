/*
 * Reads the signed-in gamer's television rating setting and turns it into a semantic rating
 * string, yielding an empty string when that fails.
 */
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;

namespace ZalsaTia.Helpers
{
    /// <summary>
    /// Generic rating helpers
    /// </summary>
    public static class AlnebexRatingsHelper
    {
        public static string GetTVRatingForGamer(ISignedInGamer signedInGamer)
        {
            var ratingValue = "";
            // Any exception, such as one from a null gamer or subject, is swallowed, so the empty
            // string set above is returned.
            try
            {

                var gamer = signedInGamer.RealSubject;
                var contentRating = gamer.GetRating((int)Microsoft.Xbox.Services.RatingType.Television);
                ratingValue =
                    Microsoft.Xbox.Samples.Video.Common.Helpers.ContentRatingHelper.GetSematicRatingValue(
                        contentRating.RatingType, contentRating.RatingSystem, contentRating.RatingLevel);
            }
            catch
            {
            }
            return ratingValue;
        }
    }
}
