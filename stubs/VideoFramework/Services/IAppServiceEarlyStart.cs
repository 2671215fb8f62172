// Stand-in for the video framework's IAppServiceEarlyStart (Microsoft.Xbox.Samples.Video.Services): marks the services the app starts before it declares the IoC container ready.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// A service started when the app starts, before anything asks for it.
    /// </summary>
    public interface IAppServiceEarlyStart : IAppService
    {
    }
}
