namespace ZalsaTia.Models.Utils
{
    using System;

    /// <summary>
    /// Maps TV guidance strings onto a numeric level scale.
    /// </summary>
    public class ParentalRatingUtils
    {
        /// <summary>
        ///     Parses the guidanceRating and returns a numeric parental rating system and a numeric parental rating level.
        /// </summary>
        /// <param name="guidanceRating">The parental guidance rating obtained from the content feed's XML.</param>
        /// <param name="parentalRatingSystem">Numeric representation of the rating system. Currently 0 = US.</param>
        /// <param name="parentalRatingLevel">Numeric represenatation of the rating level. -1 = Unrated.</param>
        public static void ParseParentalRating(
            string guidanceRating,
            out int parentalRatingSystem,
            out int parentalRatingLevel)
        {
            // Initialize the out parameters to unrated
            parentalRatingSystem = 0; // US rating system
            parentalRatingLevel = -1; // Unrated

            if (!String.IsNullOrEmpty(guidanceRating))
            {
                // Trimming and upper-casing lets " tv-pg " match the TV-PG case.
                string upperCaseRating = guidanceRating.Trim().ToUpperInvariant();
                switch (upperCaseRating)
                {
                    // Levels rise in steps of two from TV-Y at 0 to TV-MA at 12; unknown strings
                    // stay at -1.
                    case "TV-Y":
                        parentalRatingLevel = 0;
                        break;
                    case "TV-Y7":
                        parentalRatingLevel = 2;
                        break;
                    case "TV-Y7FV":
                        parentalRatingLevel = 4;
                        break;
                    case "TV-G":
                        parentalRatingLevel = 6;
                        break;
                    case "TV-PG":
                        parentalRatingLevel = 8;
                        break;
                    case "TV-14":
                        parentalRatingLevel = 10;
                        break;
                    case "TV-MA":
                        parentalRatingLevel = 12;
                        break;
                    default:
                        break;
                }
            }
        }
    }
}
