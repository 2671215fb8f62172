namespace SeldaRel
{
    /// <summary>
    /// Types of Feature Sizes
    /// </summary>
    public enum FeatureSize
    {
        /// <summary>
        /// The feed's "size" field maps "s", "l" and "p" to the first three members; any other
        /// value becomes Undefined.
        /// </summary>
        Small,
        Large,
        Promotion,
        Undefined,
        /// <summary>
        /// A size the feed never gives; the featured tile names it.
        /// </summary>
        MediumTile
    }

    /// <summary>
    /// Fast Follow Types
    /// </summary>
    public enum FastFollowType
    {
        FastFollow,
        Archive,
        Shortform
    }

    /// <summary>
    /// Types of Videos
    /// </summary>
    public enum VideoType
    {
        /// <summary>
        /// Only Show, Episode, Clip and Hero are produced from a featured link type; other values
        /// arrive through VideoData.GetVideoType.
        /// </summary>
        Episode,
        Show,
        Clip,
        TopicVideo,
        Hero,
        Film,
        FilmClip,
        Undefined,
        /// <summary>
        /// Kinds the feeds never produce; the app's switches name them.
        /// </summary>
        EpisodicShort,
        DigitalShort,
        LinearEpisode,
        LinearClip,
        LinearPromo,
        LiveEvent,
        PromoClip
    }
}
