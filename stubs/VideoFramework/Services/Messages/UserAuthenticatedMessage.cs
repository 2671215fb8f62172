// Stand-in for the video framework's UserAuthenticatedMessage (Microsoft.Xbox.Samples.Video.Services.Messages): a profile has been authenticated with the app's service.
using System.Collections.Generic;
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// The profile of GamerTag (Xbox Live id XboxLiveId, controller PlayerIndex) is authenticated:
    /// its app token and the properties the service gave.
    /// </summary>
    public class UserAuthenticatedMessage : MessageBase
    {
        public string AppToken { get; set; }

        public string GamerTag { get; set; }

        public int PlayerIndex { get; set; }

        public Dictionary<string, object> Properties { get; set; }

        public long XboxLiveId { get; set; }
    }
}
