namespace ALTEVEL.Xbox.Services
{
    using ZalsaTia.Services;

    /// <summary>
    /// Class that wraps the service call that provides media assets for the program details page
    /// </summary>
    public class AEProgramDataProvider : AlnebexProgramDataProvider
    {
    }
}
