// Stand-in for the video framework's ClearSearchHistoryMessage (Microsoft.Xbox.Samples.Video.Services.Messages): the user asked to clear the search history.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class ClearSearchHistoryMessage : MessageBase
    {
    }
}
