/*
 * Resolves localized strings from two resource sets, an app-supplied one and a shared Strings set
 * read from GAME:\, for a culture built from the console's language and region. The static
 * constructor only works out that culture name. The first lookup then calls InitializeCultureInfo
 * with it, unless that method was already called; it selects both resource sets, falls back to
 * English when the language has no set, and updates the controls library culture and the VUI bar.
 * The Key attached property pushes resolved text into XAML elements, and the Format helpers fetch
 * their patterns by key. In the design tool, keys and placeholder patterns are returned instead.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Microsoft.Xbox.Controls;

namespace Microsoft.Xbox.Samples.Video.Common.Resources
{
    public static class Localization
    {
        /// <summary>
        /// Neutral language used for the fallback culture and returned for console English.
        /// </summary>
        const string DefaultCultureName = "en";
        /// <summary>
        /// Starting value of ConsoleCultureLocale and the fallback locale culture; also the only
        /// culture name for which the VUI bar gets enabled.
        /// </summary>
        const string DefaultCultureLocaleName = "en-us"; // This should remain en-us
        /// <summary>
        /// Compared with currentUserLocale, which is stored lowercase, so it is lowercase too.
        /// </summary>
        const string USLocale = "us";
        const string ResourceBaseName = "Strings";
        /// <summary>
        /// Directory of the shared Strings resources, loaded through a file-based resource manager.
        /// </summary>
        const string ResourceDir = @"GAME:\";

        /// <summary>
        /// False only in the design tool; it decides whether the console is queried and whether
        /// real lookups happen.
        /// </summary>
        static readonly bool IsXboxEnvironment;
        /// <summary>
        /// Neutral-language culture, e.g. "es", whose resource sets are active; exposed through
        /// CurrentCulture.
        /// </summary>
        static CultureInfo activeCultureInfo = null;
        /// <summary>
        /// Full language-region culture applied by the last successful or fallback
        /// InitializeCultureInfo call.
        /// </summary>
        static CultureInfo activeCultureLocaleInfo = null;
        /// <summary>
        /// Built on the first InitializeCultureInfo call and reused afterwards; only the resource
        /// sets change later.
        /// </summary>
        static ResourceManager resourcesManager = null;
        /// <summary>
        /// Shared strings for the active language, consulted when the app set has no value.
        /// </summary>
        static ResourceSet resourceSet = null;
        /// <summary>
        /// App-specific strings, checked first; it stays null while Settings.CurrentConfiguration
        /// has no ResourcesManager.
        /// </summary>
        static ResourceSet appResourceSet = null;

        public static bool VuiBarLoaded { get; set; }
        /// <summary>
        /// Lowercase language-region name, e.g. console Japanese in Japan gives "ja-jp"; stays
        /// "en-us" when either part is unmapped.
        /// </summary>
        public static string ConsoleCultureLocale { get; private set; }
        /// <summary>
        /// True after the last InitializeCultureInfo call fell back to English.
        /// </summary>
        public static bool UnsupportedUserLanguage { get; private set; }
        /// <summary>
        /// Lowercase region part of the last culture with a region, e.g. "us"; empty until such a
        /// culture is applied.
        /// </summary>
        static string currentUserLocale = string.Empty;

        /// <summary>
        /// XAML sets this to a resource key; each change to it resolves the text and writes it into
        /// the element through OnKeyChanged.
        /// </summary>
        public static readonly DependencyProperty KeyProperty = DependencyProperty.RegisterAttached(
            "Key",
            typeof(string),
            typeof(Localization),
            new PropertyMetadata(OnKeyChanged)
        );

        /// <summary>
        /// Lets InitWithConsoleCulture apply the console culture only when no culture has been set,
        /// and makes CultureDiffersFromActiveCulture return true until then.
        /// </summary>
        static bool initCultureInfoHasBeenCalled = false;

        /// <summary>
        /// Runs once before the class is first used; it computes ConsoleCultureLocale but loads no
        /// resources.
        /// </summary>
        static Localization()
        {
            if (DesignerProperties.IsInDesignTool)
            {
                IsXboxEnvironment = false;
            }
            else
            {
                IsXboxEnvironment = true;
            }

            UnsupportedUserLanguage = false;
            // Default to en-us
            ConsoleCultureLocale = DefaultCultureLocaleName;

            if (IsXboxEnvironment)
            {
                string consoleLanguage = GetConsoleLanguage();
                string consoleRegion = GetConsoleRegion();

                // Both parts are required, so an English console with an Undefined region keeps
                // "en-us" rather than producing "en-".
                if (!string.IsNullOrEmpty(consoleLanguage) && !string.IsNullOrEmpty(consoleRegion))
                {
                    ConsoleCultureLocale = string.Format("{0}-{1}", consoleLanguage, consoleRegion).ToLowerInvariant();
                }
            }
        }

        public static void SetKey(DependencyObject o, string value)
        {
            o.SetValue(KeyProperty, value);
        }

        public static string GetKey(DependencyObject o)
        {
            return o.GetValue(KeyProperty) as string;
        }

        /// <summary>
        /// Setting the key to null or empty leaves the element's current text unchanged.
        /// </summary>
        static void OnKeyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            string key = e.NewValue as string;

            if (!string.IsNullOrEmpty(key))
            {
                string newValue = GetByLocalizationKey(key);

                UpdateLocalizedText(d, newValue);
            }
        }

        /// <summary>
        /// The first matching type wins and receives exactly one property; an element matching no
        /// branch is left unchanged.
        /// </summary>
        static void UpdateLocalizedText(DependencyObject d, string newText)
        {
            if (d is TextBlock)
            {
                TextBlock textBlock = (TextBlock)d;
                textBlock.Text = newText;
            }
            else if (d is PivotItem)
            {
                PivotItem pivotItem = (PivotItem)d;
                pivotItem.Header = newText;
            }
            else if (d is TextBox)
            {
                TextBox textBox = (TextBox)d;
                textBox.Text = newText;
            }
            else if (d is ContentControl) // catches buttons, checkboxes, etc
            {
                // In the design tool, an element whose type is named PivotItem gets its Header set
                // through reflection instead of Content; the match is by type name only.
                if (DesignerProperties.IsInDesignTool)
                {
                    var contentControlContentOffType = d.GetType();
                    if (contentControlContentOffType.Name == "PivotItem")
                    {
                        var propInfo = d.GetType().GetProperty("Header");
                        propInfo.SetValue(d, newText, new object[] {});
                    }
                    else
                    {
                        var contentControl = (ContentControl)d;
                        contentControl.Content = newText;
                    }
                }
                else
                {
                    var contentControl = (ContentControl)d;
                    contentControl.Content = newText;
                }
            }
            else if (d is ContentPresenter) // catches buttons, checkboxes, etc
            {
                ContentPresenter contentPresenter = (ContentPresenter)d;
                contentPresenter.Content = newText;
            }
            else if (d is Run) // catches textblock's inline run
            {
                Run run = (Run)d;
                run.Text = newText;
            }
            else if (d is Microsoft.Xbox.Controls.Rune)
            {
                // For a Rune the text goes to EmptyTextString, not to a visible text property.
                Rune run = (Microsoft.Xbox.Controls.Rune)d;
                run.EmptyTextString = newText;
            }
        }

        /// <summary>
        /// Changing the culture does not re-trigger OnKeyChanged, so text already in place is only
        /// updated when this re-resolves the stored key.
        /// </summary>
        public static void RefreshLocalizedText(DependencyObject d)
        {
            string key = GetKey(d);

            if (!string.IsNullOrEmpty(key))
            {
                string newValue = GetByLocalizationKey(key);

                UpdateLocalizedText(d, newValue);
            }
        }
        
        /// <summary>
        /// Builds a file-based resource manager the same way InitializeCultureInfo builds the
        /// shared one.
        /// </summary>
        public static ResourceManager CreateResourceManager(string baseName, string resourceDir)
        {
            return RuntimeHelpers.CreateFileBasedResourceManager(baseName, resourceDir, null);
        }

        /// <summary>
        /// Lookup order is app set, then shared set, then placeholder text, e.g. an unknown key
        /// "Play" returns "Play resource key not found"; the result is never null.
        /// </summary>
        public static string GetByLocalizationKey(string resourceKey)
        {
            if (string.IsNullOrEmpty(resourceKey))
            {
                return string.Empty;
            }

            // In the design tool the key itself is returned and no culture is initialized.
            if (!IsXboxEnvironment)
            {
                return resourceKey;
            }

            // Calling InitWithConsoleCulture to ensure that InitializeCultureInfo is called at least once before
            // this method is ever called, to ensure that the resource set is initialized. In the event that
            // InitializeCultureInfo hasn't been called once before this method is executed, an exception will be thrown.
            InitWithConsoleCulture();

            string resourceValue = null;

            // An exception from the app set counts as a miss, so the shared set still gets a
            // chance to supply the value.
            try
            {
                if (appResourceSet != null)
                {
                    resourceValue = appResourceSet.GetString(resourceKey);
                }
            }
            catch
            {
                resourceValue = null;
            }

            if (string.IsNullOrEmpty(resourceValue))
            {
                if (resourceSet != null)
                {
                    resourceValue = resourceSet.GetString(resourceKey);
                }

                if (string.IsNullOrEmpty(resourceValue))
                {
                    resourceValue = string.Format(CultureInfo.InvariantCulture, "{0} resource key not found", resourceKey);
                }
            }

            return resourceValue;
        }

        /// <summary>
        /// Leaves a culture set earlier by InitializeCultureInfo in place; only the first
        /// initialization uses ConsoleCultureLocale.
        /// </summary>
        public static void InitWithConsoleCulture()
        {
            if (!initCultureInfoHasBeenCalled)
            {
                InitializeCultureInfo(ConsoleCultureLocale);
            }
        }

        /// <summary>
        /// In the design tool the pattern is built from the argument count, e.g. two args give
        /// "{0}{1}", so the arguments are simply joined.
        /// </summary>
        public static string Format(string resourceKey, params object[] args)
        {
            string formatString;
            if (IsXboxEnvironment)
            {
                formatString = GetByLocalizationKey(resourceKey);
            }
            else
            {
                formatString = GetFormatForUnitTestEnvironment(args.Length);
            }

            // With a missing key the pattern is the "not found" text, which contains no braces and
            // is returned as it is.
            return string.Format(CultureInfo.InvariantCulture, formatString, args);
        }

        /// <summary>
        /// Formatting uses the invariant culture, so anything locale-specific has to be written
        /// into the FormatIntegerPattern resource.
        /// </summary>
        public static string Format(int valueToFormat)
        {
            string formatString = IsXboxEnvironment ? GetByLocalizationKey("FormatIntegerPattern") : "{0:0}";
            return string.Format(CultureInfo.InvariantCulture, formatString, valueToFormat);
        }

        public static string FormatCurrency(decimal valueToFormat)
        {
            // As with integers, the currency symbol and separators must come from the pattern
            // itself, because the invariant culture is used.
            string formatString = IsXboxEnvironment ? GetByLocalizationKey("FormatDecimalCurrencyPattern") : "{0:0}";
            return string.Format(CultureInfo.InvariantCulture, formatString, valueToFormat);
        }

        /// <summary>
        /// The pattern goes to DateTime.ToString, so it must be a date format string rather than a
        /// "{0}" composite; the empty design-tool pattern gives the general "G" format.
        /// </summary>
        public static string Format(DateTime valueToFormat)
        {
            string formatString = IsXboxEnvironment ? GetByLocalizationKey("FormatDateTimePattern") : string.Empty;

            return valueToFormat.ToString(formatString, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Zero placeholders give an empty string, so Format returns "" in the design tool when
        /// called without arguments.
        /// </summary>
        private static string GetFormatForUnitTestEnvironment(int placeholderCount)
        {
            string mockFormatString = string.Empty;

            for (int i = 0; i < placeholderCount; i++)
            {
                mockFormatString += "{" + i + "}";
            }
            return mockFormatString;
        }

        /// <summary>
        /// True when the region of the last culture was "us", e.g. "es-US"; the region is recorded
        /// before the language is checked, so it stays set even when that language then falls back
        /// to English.
        /// </summary>
        public static bool IsLocaleUs
        {
            get
            {
                return currentUserLocale.Equals(USLocale);
            }
        }

        /// <summary>
        /// Neutral language name such as "en"; empty until a culture is initialized.
        /// </summary>
        public static string CurrentCulture
        {
            get
            {
                if (activeCultureInfo != null)
                {
                    return activeCultureInfo.Name;
                }
                return String.Empty;
            }
        }

        /// <summary>
        /// Returns true before initialization and after an English fallback; otherwise compares
        /// liveLocale with the controls library culture, ignoring case.
        /// </summary>
        public static bool CultureDiffersFromActiveCulture(string liveLocale)
        {
            if (!initCultureInfoHasBeenCalled)
            {
                return true;
            }

            if (UnsupportedUserLanguage)
            {
                return true;
            }

            return (0 != String.Compare(liveLocale, Microsoft.Xbox.Controls.Localization.Culture.Name, StringComparison.InvariantCultureIgnoreCase));
        }

        /// <summary>
        /// This function is intended to be called by the Platform Release Pipeline Framework and is not intended
        /// to be called by client code directly.
        /// </summary>
        /// <param name="cultureName"></param>
        public static void InitializeCultureInfo(string cultureName)
        {
            // A null culture skips the region handling and goes straight to the English fallback
            // at the end.
            CultureInfo cultureInfo = RuntimeHelpers.CreateCustomCultureInfoForResources(cultureName);

            // The flag is set before anything can fail below, so InitWithConsoleCulture will not
            // retry even after a fallback.
            initCultureInfoHasBeenCalled = true;

            // Created once and reused; later calls only swap the resource sets.
            if (resourcesManager == null)
            {
                resourcesManager = RuntimeHelpers.CreateFileBasedResourceManager(ResourceBaseName, ResourceDir, null);
            }

            if (cultureInfo != null)
            {
                // Make user locales are all lowercase.
                currentUserLocale = string.Empty;

                // Validate that the chosen cultureInfo string is formatted as {culture}-{locale}, eg. es-es. This helps catch the
                // scenario where the culture asset resides in GAME:\es folder, but the pconfig-trc.xml asset inside specifies
                // a string that doesn't begin with "es-" - eg. if the devstudio user chose "es-es"
                string[] splitCultureName = cultureInfo.Name.Split('-');
                // A name without a region, e.g. "es", also goes to the English fallback, because
                // both language and region are required.
                if (splitCultureName != null && splitCultureName.Length > 1)
                {
                    // Resources are looked up by the neutral language, e.g. "es-MX" loads the "es"
                    // strings, while the full culture goes to the controls library.
                    var currentUserCulture = RuntimeHelpers.CreateCustomCultureInfoForResources(splitCultureName[0].ToLower());
                    currentUserLocale = splitCultureName[1].ToLower();

                    // tryParents is false, so only a set for exactly this language counts; there
                    // is no parent-culture fallback.
                    var resourceSetCandidate = resourcesManager.GetResourceSet(currentUserCulture, true, false);

                    // if we got a real resource set for a language that is supported, set that to be the resource set.
                    if (resourceSetCandidate != null)
                    {
                        activeCultureLocaleInfo = cultureInfo;
                        activeCultureInfo = currentUserCulture;
                        resourceSet = resourceSetCandidate;
                        UnsupportedUserLanguage = false;
                        Microsoft.Xbox.Controls.Localization.Culture = cultureInfo;

                        // If en-us and vui bar is loaded, enable it
                        if (VuiBar.Current != null && String.Compare(cultureInfo.Name, Localization.DefaultCultureLocaleName, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            // Only exactly en-us enables the bar, and the fallback path disables
                            // it; any other supported culture leaves it as it was.
                            VuiBar.Current.IsEnabled = true;
                        }

                        // refresh the sample app resources, which won't be available until SetResourceDirectory, which happens after everything else.
                        if (Settings.CurrentConfiguration.ResourcesManager != null)
                        {
                            // Uses the same neutral culture as the shared set, so both sets are
                            // for the same language.
                            appResourceSet = Settings.CurrentConfiguration.ResourcesManager.GetResourceSet(activeCultureInfo, true, false);
                        }

                        // Returning here skips the English fallback below.
                        return;
                    }
                }
            }

            // localization resystem has failed, so set the culture to default 
            activeCultureInfo = RuntimeHelpers.CreateCustomCultureInfoForResources(DefaultCultureName);
            activeCultureLocaleInfo = RuntimeHelpers.CreateCustomCultureInfoForResources(DefaultCultureLocaleName);
            // The fallback loads the English shared strings and, when available, the English app
            // strings.
            resourceSet = resourcesManager.GetResourceSet(activeCultureInfo, true, false);
            if (Settings.CurrentConfiguration.ResourcesManager != null)
            {
                appResourceSet = Settings.CurrentConfiguration.ResourcesManager.GetResourceSet(activeCultureInfo, true, false);
            }
            // Keeps CultureDiffersFromActiveCulture returning true, so the unsupported state stays
            // visible to callers.
            UnsupportedUserLanguage = true;
            // The controls library gets en-us rather than the requested culture.
            Microsoft.Xbox.Controls.Localization.Culture = activeCultureLocaleInfo;

            // Unsupported language, disable the vui bar
            if (Microsoft.Xbox.Controls.VuiBar.Current != null)
            {
                Microsoft.Xbox.Controls.VuiBar.Current.IsEnabled = false;
            }
        } // end method

        /// <summary>
        /// Maps the console language to a two-letter code; both Chinese variants give "zh", and
        /// unlisted languages give an empty string, which keeps the en-us default.
        /// </summary>
        private static string GetConsoleLanguage()
        {
            var consoleLanguage = Microsoft.Xbox.Controls.Localization.GetConsoleLanguage();

            switch ((XboxConsoleLanguage)consoleLanguage)
            {
                case XboxConsoleLanguage.Japanese:
                    return "ja";
                case XboxConsoleLanguage.English:
                    return DefaultCultureName;
                case XboxConsoleLanguage.Spanish:
                    return "es";
                case XboxConsoleLanguage.French:
                    return "fr";
                case XboxConsoleLanguage.German:
                    return "de";
                case XboxConsoleLanguage.Italian:
                    return "it";
                case XboxConsoleLanguage.Korean:
                    return "ko";
                case XboxConsoleLanguage.Polish:
                    return "pl";
                case XboxConsoleLanguage.Portuguese:
                    return "pt";
                case XboxConsoleLanguage.Russian:
                    return "ru";
                case XboxConsoleLanguage.TraditionalChinese:
                    return "zh";
                case XboxConsoleLanguage.SimplifiedChinese:
                    return "zh";
                case XboxConsoleLanguage.Swedish:
                    return "sv";
                case XboxConsoleLanguage.Turkish:
                    return "tr";
                case XboxConsoleLanguage.NorwegianBokmal:
                    return "nb";
                case XboxConsoleLanguage.Dutch:
                    return "nl";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps the console locale to an uppercase region code, which the caller lowercases;
        /// Default, Undefined and unlisted locales give an empty string.
        /// </summary>
        private static string GetConsoleRegion()
        {
            var xboxConsoleLocale = Microsoft.Xbox.Controls.Localization.GetConsoleLocale();
            switch ((XboxConsoleLocale)xboxConsoleLocale)
            {
                case XboxConsoleLocale.Japan:
                    return "JP";
                case XboxConsoleLocale.UnitedStates:
                    return "US";
                case XboxConsoleLocale.Mexico:
                    return "MX";
                case XboxConsoleLocale.Argentina:
                    return "AR";
                case XboxConsoleLocale.Australia:
                    return "AU";
                case XboxConsoleLocale.Austria:
                    return "AT";
                case XboxConsoleLocale.Brazil:
                    return "BR";
                case XboxConsoleLocale.Belgium:
                    return "BE";
                case XboxConsoleLocale.Canada:
                    return "CA";
                case XboxConsoleLocale.Chile:
                    return "CL";
                case XboxConsoleLocale.China:
                    return "CN";
                case XboxConsoleLocale.Colombia:
                    return "CO";
                case XboxConsoleLocale.CzechRepublic:
                    return "CZ";
                case XboxConsoleLocale.Denmark:
                    return "DK";
                case XboxConsoleLocale.Finland:
                    return "FI";
                case XboxConsoleLocale.France:
                    return "FR";
                case XboxConsoleLocale.Germany:
                    return "DE";
                case XboxConsoleLocale.UnitedKingdom:
                    return "GB";
                case XboxConsoleLocale.Greece:
                    return "GR";
                case XboxConsoleLocale.HongKong:
                    return "HK";
                case XboxConsoleLocale.Hungary:
                    return "HU";
                case XboxConsoleLocale.India:
                    return "IN";
                case XboxConsoleLocale.Israel:
                    return "IL";
                case XboxConsoleLocale.Ireland:
                    return "IE";
                case XboxConsoleLocale.Italy:
                    return "IT";
                case XboxConsoleLocale.Korea:
                    return "KR";
                case XboxConsoleLocale.Netherlands:
                    return "NL";
                case XboxConsoleLocale.NewZealand:
                    return "NZ";
                case XboxConsoleLocale.Norway:
                    return "NO";
                case XboxConsoleLocale.Poland:
                    return "PL";
                case XboxConsoleLocale.Portugal:
                    return "PT";
                case XboxConsoleLocale.Russia:
                    return "RU";
                case XboxConsoleLocale.SaudiArabia:
                    return "SA";
                case XboxConsoleLocale.Singapore:
                    return "SG";
                case XboxConsoleLocale.Slovakia:
                    return "SK";
                case XboxConsoleLocale.SouthAfrica:
                    return "ZA";
                case XboxConsoleLocale.Spain:
                    return "ES";
                case XboxConsoleLocale.Sweden:
                    return "SE";
                case XboxConsoleLocale.Switzerland:
                    return "CH";
                case XboxConsoleLocale.Taiwan:
                    return "TW";
                case XboxConsoleLocale.Turkey:
                    return "TR";
                case XboxConsoleLocale.UnitedArabEmirates:
                    return "AE";
                case XboxConsoleLocale.Default:
                case XboxConsoleLocale.Undefined:
                default:
                    return string.Empty;
            }
        }
    } // end class
} // end namespace
