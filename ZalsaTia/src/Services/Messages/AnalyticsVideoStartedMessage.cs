/*
 * Message carrying an episode model and a chapter id string for analytics.
 */
namespace ZalsaTia.Services.Messages
{
    using System;
    using ZalsaTia.Models.Video;
    using GalaSoft.MvvmLight.Messaging;
    public class AnalyticsVideoStartedMessage : MessageBase
    {
        public AlnebexEpisodeModel Episode;
        public String ChapterId;
    }
}
