/*
 * A messenger payload with two flags and a provider name, set as public fields by the sender.
 */
namespace ZalsaTia.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class AnalyticsAuthSuccessMessage : MessageBase
    {
        public bool TrackProvider;
        public bool IsAuth;
        public string ProviderName;
    }
}
