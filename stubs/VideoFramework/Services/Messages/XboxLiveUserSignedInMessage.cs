// Stand-in for the video framework's XboxLiveUserSignedInMessage (Microsoft.Xbox.Samples.Video.Services.Messages): a profile has signed in to Xbox Live.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// A profile has signed in to Xbox Live (no profile signs in while the app runs here).
    /// </summary>
    public class XboxLiveUserSignedInMessage : MessageBase
    {
    }
}
