// Stand-in for the video framework's LandingPageLoadedMessage (Microsoft.Xbox.Samples.Video.Services.Messages): the landing page has opened for a signed-in profile.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class LandingPageLoadedMessage : MessageBase
    {
    }
}
