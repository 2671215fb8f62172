// Stand-in for the video framework's IAppService (Microsoft.Xbox.Samples.Video.Services): an app-wide service the app starts and stops.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// A service with a start and a stop.
    /// </summary>
    public interface IAppService
    {
        void StartService();

        void StopService();
    }
}
