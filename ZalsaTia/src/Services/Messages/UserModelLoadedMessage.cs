using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    /// <summary>
    /// Sent when the application owner's user model is set, so its data can be shown.
    /// </summary>
    public class UserModelLoadedMessage : MessageBase
    {
    }
}
