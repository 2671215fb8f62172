using Microsoft.Xbox.Services;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Names of the console's content ratings.
    /// </summary>
    public static class ContentRatingHelper
    {
        /// <summary>
        /// The rating's name, such as "TV-PG" for television level 8 in the US system (0); empty for
        /// a rating with no name (unrated, or not a US television rating).
        /// </summary>
        public static string GetSematicRatingValue(RatingType ratingType, int ratingSystem, int ratingLevel)
        {
            string[] names = ContentRating.TelevisionRatingNames;
            if (ratingType != RatingType.Television || ratingSystem != 0 || ratingLevel < 0 || ratingLevel % 2 != 0 || ratingLevel / 2 >= names.Length)
            {
                return string.Empty;
            }

            return names[ratingLevel / 2];
        }
    }
}
