/*
 * Message type for the MvvmLight messenger, carrying an episode and a chapter id.
 */
using ZalsaTia.Models.Video;
using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    public class AnalyticsAdStartedMessage : MessageBase
    {
        public AlnebexEpisodeModel Episode;
        public string ChapterId;
    }
}
