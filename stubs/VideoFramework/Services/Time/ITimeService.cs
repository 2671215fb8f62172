// Stand-in for the video framework's ITimeService (Microsoft.Xbox.Samples.Video.Services.Time): the time service the item view models take; they use no member of it.
namespace Microsoft.Xbox.Samples.Video.Services.Time
{
    /// <summary>
    /// The console's time.
    /// </summary>
    public interface ITimeService
    {
    }
}
