/*
 * Holds one content rating as a rating type plus an integer rating system and integer rating, all
 * set once in the constructor and exposed through read-only properties.
 */
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Helpers
{
    public class AlnebexContentRating
    {
        public const string RATING_SYSTEM_MPAA = "MPAA";
        public const string RATING_SYSTEM_USA = "USA";

        private ContentRatingType _contentRatingType;
        private int _ratingSystem;
        private int _rating;

        /// <summary>
        /// Values are stored as given, with no range or consistency check.
        /// </summary>
        public AlnebexContentRating(ContentRatingType contentRatingType, int ratingSystem, int rating)
        {
            _contentRatingType = contentRatingType;
            _ratingSystem = ratingSystem;
            _rating = rating;
        }

        public ContentRatingType ContentRatingType
        {
            get { return _contentRatingType; }
        }

        public int RatingSystem
        {
            get { return _ratingSystem; }
        }

        public int Rating
        {
            get { return _rating; }
        }
    }
}
