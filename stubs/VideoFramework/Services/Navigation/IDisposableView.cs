// Stand-in for the video framework's IDisposableView (Microsoft.Xbox.Samples.Video.Services.Navigation): a page that releases what it holds when the navigation service leaves it for good.
namespace Microsoft.Xbox.Samples.Video.Services.Navigation
{
    public interface IDisposableView
    {
        /// <summary>
        /// Called when the page is left and will not be shown again (going back from it).
        /// </summary>
        void DisposeView();
    }
}
