namespace ZalsaTia.Helpers
{
    /// <summary>
    /// Defines helper methods for languages.
    /// </summary>
    public static class AlnebexLanguageHelper
    {
        /// <summary>
        /// Gets a descriptive language name from its language tag.
        /// </summary>
        /// <param name="code">Language code.</param>
        /// <returns>the descriptive language name.</returns>
        public static string GetDescriptiveLanguageTextFromCode(string code)
        {
            var language = "Other";
            // Code "en" looks up "LANGUAGE_EN". A missing or empty resource gives "Other", and a
            // null code looks up "LANGUAGE_".
            var descriptiveLanguage = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey(("language_" + code).ToUpperInvariant());
            if (!string.IsNullOrEmpty(descriptiveLanguage))
            {
                language = descriptiveLanguage;
            }
            return language;
        }
    }
}
