using GalaSoft.MvvmLight.Messaging;
using ZalsaTia.Models.Video;

namespace ZalsaTia.Services.Messages
{
    /// <summary>
    /// Notification that an episode has completed.
    /// </summary>
    public class AnalyticsEpisodeCompletedMessage : MessageBase
    {
        /// <summary>
        /// Public fields, not properties; subscribers read them directly after the message is sent.
        /// </summary>
        public AlnebexEpisodeModel Episode;
        public string ChapterId;
    }
}
