// Stand-in for the video framework's IDeepLinkLaunchService (Microsoft.Xbox.Samples.Video.Services.DeepLinking): a launch of the app by a deep link, and the page it opens.
namespace Microsoft.Xbox.Samples.Video.Services.DeepLinking
{
    /// <summary>
    /// The deep link the app was launched with.
    /// </summary>
    public interface IDeepLinkLaunchService
    {
        bool IsApplicationLaunchedDeepLinked { get; }

        /// <summary>
        /// Takes the deep link the console launched the app with (null or empty for none).
        /// </summary>
        void SetDeepLinkTargetParameters(string inputParameters);

        /// <summary>
        /// Looks up the item the deep link names and opens its page, or the error page.
        /// </summary>
        void NavigateToDeepLinkTarget();
    }
}
