// Stand-in for the video framework's ContentRatingFilterType (Microsoft.Xbox.Samples.Video.Services.ParentalControl): what the parental controls let the user do with an item.
namespace Microsoft.Xbox.Samples.Video.Services.ParentalControl
{
    /// <summary>
    /// The parental controls' answer for an item.
    /// </summary>
    public enum ContentRatingFilterType
    {
        /// <summary>Within the limit: shown and played.</summary>
        Allow,

        /// <summary>Above the limit; the parent's pass code unlocks it.</summary>
        PromptForPin,

        /// <summary>Above the limit and not to be unlocked.</summary>
        Block,

        /// <summary>The name the player uses for Allow: the rating may be shown.</summary>
        ShowOverRatedContent = Allow
    }
}
