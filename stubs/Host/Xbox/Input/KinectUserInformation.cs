// Stand-in for the Xbox 360 console's information on the user a Kinect sensor has engaged.
namespace Microsoft.Xbox.Input
{
    /// <summary>
    /// A user the Kinect sensor tracks.
    /// </summary>
    public class KinectUserInformation
    {
        /// <summary>
        /// The signed-in player slot of the user; 254 when the user has none.
        /// </summary>
        public int PlayerIndex { get; internal set; }

        /// <summary>
        /// The sensor's id for the tracked user.
        /// </summary>
        public int TrackingId { get; internal set; }
    }
}
