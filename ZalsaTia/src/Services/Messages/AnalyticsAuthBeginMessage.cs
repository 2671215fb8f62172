/*
 * Messenger message carrying auth-tracking flags and a provider name for analytics.
 */
using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    public class AnalyticsAuthBeginMessage : MessageBase
    {
        public bool TrackAuth;
        public bool IsAuth;
        public string ProviderName;
    }
}
