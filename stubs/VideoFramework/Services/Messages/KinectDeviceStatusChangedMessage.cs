// Stand-in for the video framework's KinectDeviceStatusChangedMessage (Microsoft.Xbox.Samples.Video.Services.Messages): the Kinect sensor was connected or disconnected; never sent here, with no sensor attached.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class KinectDeviceStatusChangedMessage : MessageBase
    {
    }
}
