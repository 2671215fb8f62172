// Stand-in for the video framework's NavigateBackMessage (Microsoft.Xbox.Samples.Video.Services.Messages): asks the navigation service to go back.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Goes back Steps pages (one unless set).
    /// </summary>
    public class NavigateBackMessage : MessageBase
    {
        public NavigateBackMessage()
        {
            Steps = 1;
        }

        public int Steps { get; set; }
    }
}
