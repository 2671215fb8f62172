// Stand-in for the video framework's IKinectService (Microsoft.Xbox.Samples.Video.Services): the state of the Kinect sensor.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The Kinect sensor's state.
    /// </summary>
    public interface IKinectService
    {
        bool IsKinectReady { get; }
    }
}
