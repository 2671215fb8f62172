// Stand-in for the video framework's INavigationService (Microsoft.Xbox.Samples.Video.Services.Navigation): the service that shows the app's pages.
namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    public interface INavigationService
    {
        /// <summary>
        /// Forgets the error being shown, so the next NavigateToErrorMessage opens the error page.
        /// </summary>
        void ClearErrorMessage();
    }
}
