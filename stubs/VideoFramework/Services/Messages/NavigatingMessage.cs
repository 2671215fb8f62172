// Stand-in for the video framework's NavigatingMessage (Microsoft.Xbox.Samples.Video.Services.Messages): sent by the navigation service before it leaves the current page.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// The current page is about to be left.
    /// </summary>
    public class NavigatingMessage : MessageBase
    {
    }
}
