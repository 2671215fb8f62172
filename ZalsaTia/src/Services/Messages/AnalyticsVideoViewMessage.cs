/*
 * A messenger payload with an episode model and a chapter id. It has the same shape as the
 * ad-completed message but is a separate type.
 */
namespace ZalsaTia.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;
    using ZalsaTia.Models.Video;

    public class AnalyticsVideoViewMessage : MessageBase
    {
        public AlnebexEpisodeModel Episode;
        public string ChapterId;
    }
}
