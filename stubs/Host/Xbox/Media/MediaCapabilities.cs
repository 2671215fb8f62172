// Stand-in for the Xbox 360 console's Microsoft.Xbox.Media.MediaCapabilities: the console's closed-caption (timed text) settings, left at their defaults here, and the optional media update, installed here.
using Microsoft.Xbox.Controls;

namespace Microsoft.Xbox.Media
{
    /// <summary>
    /// The console's closed-caption settings.
    /// </summary>
    public class TimedTextSettings
    {
        /// <summary>
        /// True while the user has not changed the console's caption settings.
        /// </summary>
        public bool UseDefaults { get; internal set; }

        /// <summary>
        /// The caption language the user prefers.
        /// </summary>
        public XboxConsoleLanguage PreferredLanguage { get; internal set; }
    }

    /// <summary>
    /// What the console's media playback offers.
    /// </summary>
    public static class MediaCapabilities
    {
        /// <summary>
        /// The caption settings: the defaults, in the console's language.
        /// </summary>
        public static TimedTextSettings GetTimedTextSettings()
        {
            return new TimedTextSettings { UseDefaults = true, PreferredLanguage = Localization.GetConsoleLanguage() };
        }

        /// <summary>
        /// Whether the console's optional media update (the player's codecs) is installed: it is.
        /// </summary>
        public static bool IsOptionalMediaUpdateInstalled()
        {
            return true;
        }
    }
}
