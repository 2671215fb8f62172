/*
 * A messenger payload holding only a query string set by the sender.
 */
namespace ZalsaTia.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;

    public class AnalyticsSearchRequestMessage : MessageBase
    {
        public string Query;
    }
}
