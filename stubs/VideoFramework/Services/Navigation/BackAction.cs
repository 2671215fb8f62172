// Stand-in for the video framework's BackAction (Microsoft.Xbox.Samples.Video.Services.Navigation): what the B button does on a page.
namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    /// <summary>
    /// What the navigation service does when B is pressed on the page. The pages name the same
    /// actions in several ways, so every name they use is here.
    /// </summary>
    public enum BackAction
    {
        /// <summary>
        /// Back to the previous page (the default).
        /// </summary>
        BackForward,
        BackOnly,
        GoBack,
        NavigateBack,

        /// <summary>
        /// The view model's CustomBackAction runs.
        /// </summary>
        Custom,

        /// <summary>
        /// The app ends (ApplicationShutdownMessage); hiding it leaves the console's screen too.
        /// </summary>
        Exit,
        ExitApplication,
        HideApplication,

        /// <summary>
        /// Nothing happens.
        /// </summary>
        None,
        Disable,
    }
}
