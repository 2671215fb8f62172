// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.Localization: the UI culture and the console's language and region, read from XBOX_CONSOLE_LANGUAGE and XBOX_CONSOLE_LOCALE.
using System;
using System.Globalization;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// The culture the console's controls use, and the console's language and region settings.
    /// </summary>
    public static class Localization
    {
        /// <summary>
        /// Names the environment variable holding the console language (an XboxConsoleLanguage name).
        /// </summary>
        private const string ConsoleLanguageVariable = "XBOX_CONSOLE_LANGUAGE";

        /// <summary>
        /// Names the environment variable holding the console region (an XboxConsoleLocale name).
        /// </summary>
        private const string ConsoleLocaleVariable = "XBOX_CONSOLE_LOCALE";

        private static CultureInfo culture = new CultureInfo("en-US");

        /// <summary>
        /// The culture the console's controls show; en-US until the app sets it.
        /// </summary>
        public static CultureInfo Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        /// <summary>
        /// The console's language; English when the variable is not set or names no language.
        /// </summary>
        public static XboxConsoleLanguage GetConsoleLanguage()
        {
            return ReadSetting(ConsoleLanguageVariable, XboxConsoleLanguage.English);
        }

        /// <summary>
        /// The console's region; UnitedStates when the variable is not set or names no region.
        /// </summary>
        public static XboxConsoleLocale GetConsoleLocale()
        {
            return ReadSetting(ConsoleLocaleVariable, XboxConsoleLocale.UnitedStates);
        }

        private static T ReadSetting<T>(string variable, T defaultValue) where T : struct
        {
            string value = Environment.GetEnvironmentVariable(variable);
            T result;
            if (!string.IsNullOrEmpty(value) && Enum.TryParse<T>(value.Trim(), true, out result) && Enum.IsDefined(typeof(T), result))
            {
                return result;
            }

            return defaultValue;
        }
    }
}
