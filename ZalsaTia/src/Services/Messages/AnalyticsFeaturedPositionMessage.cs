/*
 * Message carrying the title of a featured tile for analytics.
 */
using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    public class AnalyticsFeaturedPositionMessage : MessageBase
    {
        public string tileTitle;
    }
}
