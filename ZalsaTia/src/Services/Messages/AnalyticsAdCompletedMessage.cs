/*
 * A message for the MvvmLight messenger that carries an episode model and a chapter id, both
 * filled in by the sender.
 */
namespace ZalsaTia.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;
    using ZalsaTia.Models.Video;

    public class AnalyticsAdCompletedMessage : MessageBase
    {
        public AlnebexEpisodeModel Episode;
        public string ChapterId;
    }
}
