using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    /// <summary>
    /// Notification that there was failure to complete auth state process.
    /// Standard C# System.EventArgs do not work well with lightweight MVVM messaging system
    /// so this class serves as an intermediary to inform subscribers that there was a failure
    /// when processing auth state.
    /// </summary>
    public class AnalyticsAuthStateFailedMessage : MessageBase
    {
    }
}
