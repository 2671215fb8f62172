// Stand-in for the video framework's XboxLiveUserSignedOutMessage (Microsoft.Xbox.Samples.Video.Services.Messages): a profile has signed out of Xbox Live.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// The profile of GamerTag has signed out of Xbox Live.
    /// </summary>
    public class XboxLiveUserSignedOutMessage : MessageBase
    {
        public XboxLiveUserSignedOutMessage(string gamerTag)
        {
            GamerTag = gamerTag;
        }

        public string GamerTag { get; private set; }
    }
}
