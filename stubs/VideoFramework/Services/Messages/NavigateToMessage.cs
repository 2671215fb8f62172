// Stand-in for the video framework's NavigateToMessage (Microsoft.Xbox.Samples.Video.Services.Messages):
// asks the navigation service to open a page, with the data handed to its view model.
using System;
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Navigates to the page at PageUri, handing it Data.
    /// </summary>
    public class NavigateToMessage : MessageBase
    {
        public Uri PageUri { get; private set; }
        public object Data { get; private set; }

        public NavigateToMessage(Uri pageUri, object data = null)
        {
            PageUri = pageUri;
            Data = data;
        }
    }
}
