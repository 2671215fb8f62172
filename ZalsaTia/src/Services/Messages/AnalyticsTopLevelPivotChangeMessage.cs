/*
 * Message carrying the name of a top-level pivot for analytics.
 */
namespace ZalsaTia.Services.Messages
{
    using GalaSoft.MvvmLight.Messaging;
    public class AnalyticsTopLevelPivotChangeMessage : MessageBase
    {
        public string PivotName;
    }
}
