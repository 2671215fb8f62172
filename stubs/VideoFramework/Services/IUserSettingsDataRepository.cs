// Stand-in for the video framework's IUserSettingsDataRepository (Microsoft.Xbox.Samples.Video.Services): the application owner's settings the player reads.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The settings of the profile that owns the app.
    /// </summary>
    public interface IUserSettingsDataRepository
    {
        string ClosedCaptionLanguage { get; set; }

        bool SendUsageData { get; set; }

        bool PromptedUserForUsageData { get; set; }
    }
}
