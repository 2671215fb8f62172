using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    /// <summary>
    /// Notification that there was share callback.
    /// Standard C# System.EventArgs do not work well with lightweight MVVM messaging system
    /// so this class serves as an intermediary to inform subscribers that user response 
    /// to the share request.
    /// </summary>
    public class AnalyticsShareResponseMessage : MessageBase
    {
    }
}
