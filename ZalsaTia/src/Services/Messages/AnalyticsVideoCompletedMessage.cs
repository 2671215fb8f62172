/*
 * Messenger message naming a finished episode and its chapter id for analytics.
 */
using ZalsaTia.Models.Video;
using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    public class AnalyticsVideoCompletedMessage : MessageBase
    {
        public AlnebexEpisodeModel Episode;
        public string ChapterId;
    }
}
