// Stand-in for the Xbox 360 console's Microsoft.Xbox.XboxConsoleLocale: the regions the console can be set to.
namespace Microsoft.Xbox
{
    /// <summary>
    /// The console's region setting. Undefined means the console reports none.
    /// </summary>
    public enum XboxConsoleLocale
    {
        Undefined,
        Default,
        Argentina,
        Australia,
        Austria,
        Belgium,
        Brazil,
        Canada,
        Chile,
        China,
        Colombia,
        CzechRepublic,
        Denmark,
        Finland,
        France,
        Germany,
        Greece,
        HongKong,
        Hungary,
        India,
        Ireland,
        Israel,
        Italy,
        Japan,
        Korea,
        Mexico,
        Netherlands,
        NewZealand,
        Norway,
        Poland,
        Portugal,
        Russia,
        SaudiArabia,
        Singapore,
        Slovakia,
        SouthAfrica,
        Spain,
        Sweden,
        Switzerland,
        Taiwan,
        Turkey,
        UnitedArabEmirates,
        UnitedKingdom,
        UnitedStates
    }
}
