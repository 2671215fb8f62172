// Stand-in for the video framework's IAnalyticsProvider (Microsoft.Xbox.Samples.Video.Services): the
// marker of the app's analytics providers; its callers use no member.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// Marks a class that reports the app's analytics.
    /// </summary>
    public interface IAnalyticsProvider
    {
    }
}
