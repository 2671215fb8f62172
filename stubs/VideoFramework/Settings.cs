// Stands in for the video framework's static Settings class (Microsoft.Xbox.Samples.Video.Settings). It is built into part 002 (linked by its project), not into the VideoFramework project, because it holds 002's IAppConfig and 002's Localization reads it: in VideoFramework the two projects would need each other.
using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Common;

namespace Microsoft.Xbox.Samples.Video
{
    /// <summary>
    /// The framework's application-wide settings.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The app's configuration; the app sets it when it starts.
        /// </summary>
        public static IAppConfig CurrentConfiguration { get; set; }

        /// <summary>
        /// True when the caption language follows the console's caption settings (a US app); false,
        /// as here, when it is the application owner's own setting.
        /// </summary>
        public static bool IsUSApplicationForClosedCaptions { get; set; }

        /// <summary>
        /// The caption language used when none is chosen.
        /// </summary>
        public static string DefaultClosedCaptionLanguage = "en";

        /// <summary>
        /// The caption language for each language the console's caption settings can prefer.
        /// </summary>
        public static IDictionary<XboxConsoleLanguage, string> TimedTextSettingsPreferedLanguagesLookup = new Dictionary<XboxConsoleLanguage, string>
        {
            { XboxConsoleLanguage.English, "en" },
            { XboxConsoleLanguage.French, "fr" },
            { XboxConsoleLanguage.German, "de" },
            { XboxConsoleLanguage.Spanish, "es" },
            { XboxConsoleLanguage.Italian, "it" },
            { XboxConsoleLanguage.Portuguese, "pt" },
            { XboxConsoleLanguage.Japanese, "ja" },
            { XboxConsoleLanguage.Korean, "ko" },
        };
    }
}
