// Stand-in for the video framework's ApplicationShutdownMessage (Microsoft.Xbox.Samples.Video.Services.Messages): asks for the app to end.
using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// The app ends: the navigation service leaves its pages and the console closes the app.
    /// </summary>
    public class ApplicationShutdownMessage : MessageBase
    {
    }
}
