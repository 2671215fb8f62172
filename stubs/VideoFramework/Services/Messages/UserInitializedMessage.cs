// Stand-in for the video framework's UserInitializedMessage (Microsoft.Xbox.Samples.Video.Services.Messages): the user's set-up (such as linking a TV-provider account) has finished.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class UserInitializedMessage : MessageBase
    {
        public UserInitializedMessage(bool succeeded)
        {
            Succeeded = succeeded;
        }

        /// <summary>
        /// Whether the set-up succeeded.
        /// </summary>
        public bool Succeeded { get; private set; }
    }
}
