using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    /// <summary>
    /// Notification that the search history has been cleared.
    /// Standard C# System.EventArgs do not work well with lightweight MVVM messaging system
    /// so this class serves as an intermediary to inform subscribers that some search state
    /// has been manually cleared by the user.
    /// </summary>
    public class SearchHistoryClearedMessage : MessageBase
    {
    }
}
