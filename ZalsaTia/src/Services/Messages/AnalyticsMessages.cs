/*
 * Two messenger messages: one carries an episode model and a chapter id, and the other is empty,
 * so its type alone is the signal.
 */
using ZalsaTia.Models.Video;
using GalaSoft.MvvmLight.Messaging;

namespace ZalsaTia.Services.Messages
{
    public class AnalyticsEpisodeStartedMessage : MessageBase
    {
        public AlnebexEpisodeModel Episode;
        public string ChapterId;
    }

    public class AnalyticsAuthLogoutMessage : MessageBase
    {
    }
}
