using Microsoft.Xbox.Samples.Video.Common.Resources;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Texts for counts of items.
    /// </summary>
    public static class CountHelper
    {
        /// <summary>
        /// "1 item", "12 items", from the "ItemCountSingular" and "ItemCountPlural" strings.
        /// </summary>
        public static string ToFormattedItemString(int count)
        {
            return Localization.Format(count == 1 ? "ItemCountSingular" : "ItemCountPlural", count);
        }
    }
}
