// Stand-in for the Xbox 360 console's Microsoft.Xbox.Services.ContentRating: a content rating (rating type, system and level), as profiles' parental limits and content ratings are given.
namespace Microsoft.Xbox.Services
{
    /// <summary>
    /// The kinds of content the console rates; GetRating of a profile takes one of them as an int.
    /// </summary>
    public enum RatingType
    {
        Game,
        Movie,
        Television
    }

    /// <summary>
    /// A rating: its type, its rating system (0 is the US systems) and its level in that system.
    /// A level below zero is unrated.
    /// </summary>
    public class ContentRating
    {
        /// <summary>
        /// The US television ratings, lowest first; a rating's level is twice its place (TV-Y is 0,
        /// TV-MA is 12).
        /// </summary>
        public static readonly string[] TelevisionRatingNames = { "TV-Y", "TV-Y7", "TV-Y7-FV", "TV-G", "TV-PG", "TV-14", "TV-MA" };

        public static readonly ContentRating Unrated = new ContentRating(RatingType.Television, 0, -1);

        public ContentRating(RatingType ratingType, int ratingSystem, int ratingLevel)
        {
            this.RatingType = ratingType;
            this.RatingSystem = ratingSystem;
            this.RatingLevel = ratingLevel;
        }

        public RatingType RatingType { get; private set; }

        public int RatingSystem { get; private set; }

        public int RatingLevel { get; private set; }
    }
}
