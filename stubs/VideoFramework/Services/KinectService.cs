// Stand-in for the video framework's KinectService (Microsoft.Xbox.Samples.Video.Services): the Kinect sensor's state, read from the console; no sensor is attached here.
namespace Microsoft.Xbox.Samples.Video.Services
{
    public class KinectService : IKinectService
    {
        /// <summary>
        /// Whether a sensor is connected and ready: never here.
        /// </summary>
        public bool IsKinectReady
        {
            get { return false; }
        }
    }
}
