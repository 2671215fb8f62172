// Stand-in for the video framework's NavigateBackThenToMessage (Microsoft.Xbox.Samples.Video.Services.Messages): asks the navigation service to go back some pages, then open a page.
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Goes back Steps pages, then navigates to PageUri handing it Data.
    /// </summary>
    public class NavigateBackThenToMessage : MessageBase
    {
        public NavigateBackThenToMessage(Uri pageUri, object data, int steps)
        {
            PageUri = pageUri;
            Data = data;
            Steps = steps;
        }

        public Uri PageUri { get; private set; }

        public object Data { get; private set; }

        public int Steps { get; private set; }
    }
}
