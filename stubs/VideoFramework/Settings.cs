// Stands in for the video framework's static Settings class (Microsoft.Xbox.Samples.Video.Settings). It is built into part 002 (linked by its project), not into the VideoFramework project, because it holds 002's IAppConfig and 002's Localization reads it: in VideoFramework the two projects would need each other.
using System;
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
        /// How long the player waits for an ad to initialise, to start and to stop (the SMF player's
        /// AdInitTimeout, AdStartTimeout and AdStopTimeout).
        /// </summary>
        public static TimeSpan AdInitTimeout = TimeSpan.FromSeconds(5);

        public static TimeSpan AdStartTimeout = TimeSpan.FromSeconds(5);

        public static TimeSpan AdStopTimeout = TimeSpan.FromSeconds(5);

        /// <summary>
        /// True when an ad that fails aborts its pod; false when the pod continues with the next ad.
        /// </summary>
        public static bool AdFailurePolicyIsAbort = false;

        /// <summary>
        /// The ads the player plays: VPAID ads with Smooth Streaming.
        /// </summary>
        public static AdType AdType = AdType.Smooth;

        /// <summary>
        /// How many seconds of buffering the player waits before it shows the error page.
        /// </summary>
        public static int PlayerSecondsForBufferingTimeout = 30;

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
