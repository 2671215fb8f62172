/*
 * Message carrying whether the user is authenticated and the provider's name.
 */
namespace ZalsaTia.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class AnalyticsAuthStateChangedMessage : MessageBase
    {
        public bool IsAuth;
        public string ProviderName;
    }
}
