// Stand-in for the Xbox 360 console's Microsoft.Xbox.XboxConsoleLanguage: the languages the console can be set to.
namespace Microsoft.Xbox
{
    /// <summary>
    /// The console's language setting.
    /// </summary>
    public enum XboxConsoleLanguage
    {
        English,
        Japanese,
        German,
        French,
        Spanish,
        Italian,
        Korean,
        TraditionalChinese,
        Portuguese,
        SimplifiedChinese,
        Polish,
        Russian,
        Swedish,
        Turkish,
        NorwegianBokmal,
        Dutch
    }
}
