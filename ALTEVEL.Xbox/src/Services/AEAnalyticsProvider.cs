/*
 * Forwards app analytics events to the shared AlnebexOmnitureAnalyticsService singleton. The
 * constructor initializes that singleton with AnalyticsRsid and TrackingServerUrl from
 * IServerSettings. StartService subscribes one handler per analytics message type on the default
 * MVVM Light messenger, and StopService removes the same subscriptions. Video, episode and ad
 * handlers first build an AnalyticsVideoItem from the message's episode and set its chapter before
 * tracking. The other handlers pass message fields straight through.
 */
namespace ALTEVEL.Xbox.Services
{
    using ZalsaTia.Models;
    using ZalsaTia.Models.Video;
    using ZalsaTia.Services;
    using ZalsaTia.Services.Messages;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;


    public class AEAnalyticsProvider : IAnalyticsProvider, IAppServiceEarlyStart
    {
        /// <summary>
        /// Marked for injection, but the constructor reads it before any property could be set from
        /// outside, so the constructor fills it from the IoC container.
        /// </summary>
        [Inject]
        IServerSettings ServerSettings { get; set; }

        public AEAnalyticsProvider()
        {
            if(this.ServerSettings == null)
            {
                this.ServerSettings = IoC.Get<IServerSettings>();
            }
            // Each provider instance initializes the process-wide analytics singleton, so a second
            // provider calls Initialize again; the third argument is always an empty string.
            AlnebexOmnitureAnalyticsService.Instance.Initialize(this.ServerSettings.AnalyticsRsid, this.ServerSettings.TrackingServerUrl, "");
        }

        /// <summary>
        /// Unlike the other video handlers, the chapter is always the fixed text "Chapter 1" rather
        /// than a value from the message, so every episode start is reported against that chapter.
        /// </summary>
        public void TrackEpisodeStarted(AnalyticsEpisodeStartedMessage msg)
        {
            AnalyticsVideoItem item = this.CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = "Chapter 1";
            AlnebexOmnitureAnalyticsService.Instance.TrackEpisodeStart(item);
        }

        /// <summary>
        /// The episode, video and ad handlers from here down share one shape: build the item from
        /// msg.Episode, copy msg.ChapterId into Chapter, then call the matching tracking method.
        /// </summary>
        public void TrackEpisodeCompleted(AnalyticsEpisodeCompletedMessage msg)
        {
            AnalyticsVideoItem item = this.CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = msg.ChapterId;
            AlnebexOmnitureAnalyticsService.Instance.TrackEpisodeCompleted(item);
        }

        public void TrackVideoStarted(AnalyticsVideoStartedMessage msg)
        {
            AnalyticsVideoItem item = this.CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = msg.ChapterId;
            AlnebexOmnitureAnalyticsService.Instance.TrackVideoStart(item);
        }

        public void TrackVideoView(AnalyticsVideoViewMessage msg)
        {
            AnalyticsVideoItem item = this.CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = msg.ChapterId;
            AlnebexOmnitureAnalyticsService.Instance.TrackVideoView(item);
        }

        public void TrackVideoCompleted(AnalyticsVideoCompletedMessage msg)
        {
            AnalyticsVideoItem item = this.CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = msg.ChapterId;
            AlnebexOmnitureAnalyticsService.Instance.TrackVideoCompleted(item);
        }

        public void TrackAdStarted(AnalyticsAdStartedMessage msg)
        {
            AnalyticsVideoItem item = this.CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = msg.ChapterId;
            AlnebexOmnitureAnalyticsService.Instance.TrackAdStart(item);
        }

        public void TrackAdCompleted(AnalyticsAdCompletedMessage msg)
        {
            AnalyticsVideoItem item = CreateAnalyticsVideoItem(msg.Episode);
            item.Chapter = msg.ChapterId;
            AlnebexOmnitureAnalyticsService.Instance.TrackAdComplete(item);
        }

        /// <summary>
        /// The remaining handlers build no video item and forward only the listed message fields;
        /// share, logout and auth-failure events send no message data at all.
        /// </summary>
        public void TrackFeaturedPosition(AnalyticsFeaturedPositionMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackFeaturedPosition(msg.tileTitle);
        }

        public void TrackShareAction(AnalyticsShareResponseMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackShare();
        }

        public void TrackSearchRequest(AnalyticsSearchRequestMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackSearch(msg.Query);
        }

        public void TrackTopLevelPivotChange(AnalyticsTopLevelPivotChangeMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackPage(msg.PivotName);
        }

        public void TrackAuthStateChanged(AnalyticsAuthStateChangedMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackAuthState(msg.IsAuth, msg.ProviderName);
        }

        public void TrackAuthBegin(AnalyticsAuthBeginMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackAuthBegin(msg.IsAuth, msg.ProviderName, msg.TrackAuth);
        }

        public void TrackAuthSuccess(AnalyticsAuthSuccessMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackAuthSuccess(msg.ProviderName, msg.TrackProvider);
        }

        public void TrackAuthLogout(AnalyticsAuthLogoutMessage msg)
        {
            AlnebexOmnitureAnalyticsService.Instance.TrackAuthLogout();
        }

        public void TrackAuthStateFailed(AnalyticsAuthStateFailedMessage msg)
        {    
            AlnebexOmnitureAnalyticsService.Instance.TrackAuthError();
        }

        /// <summary>
        /// Every tracked video item is marked as not auto-played and full screen, because these
        /// flags are fixed here rather than read from the message or the player.
        /// </summary>
        private AnalyticsVideoItem CreateAnalyticsVideoItem(AlnebexEpisodeModel model)
        {
            return new AnalyticsVideoItem(model)
            {
                IsAutoPlay = false,
                IsFullScreen = true,
            };
        }

        /// <summary>
        /// Registers sixteen handlers, each keyed by its message type with this instance as
        /// recipient; a message type left out here is never tracked even if a handler for it
        /// exists.
        /// </summary>
        public void StartService()
        {
            Messenger.Default.Register<AnalyticsEpisodeStartedMessage>(this, TrackEpisodeStarted);
            Messenger.Default.Register<AnalyticsEpisodeCompletedMessage>(this, TrackEpisodeCompleted);
            Messenger.Default.Register<AnalyticsVideoStartedMessage>(this, TrackVideoStarted);
            Messenger.Default.Register<AnalyticsVideoViewMessage>(this, TrackVideoView);
            Messenger.Default.Register<AnalyticsVideoCompletedMessage>(this, TrackVideoCompleted);
            Messenger.Default.Register<AnalyticsShareResponseMessage>(this, TrackShareAction);
            Messenger.Default.Register<AnalyticsSearchRequestMessage>(this, TrackSearchRequest);
            Messenger.Default.Register<AnalyticsAuthStateChangedMessage>(this, TrackAuthStateChanged);
            Messenger.Default.Register<AnalyticsAuthBeginMessage>(this, TrackAuthBegin);
            Messenger.Default.Register<AnalyticsAuthSuccessMessage>(this, TrackAuthSuccess);
            Messenger.Default.Register<AnalyticsAuthLogoutMessage>(this, TrackAuthLogout);
            Messenger.Default.Register<AnalyticsAuthStateFailedMessage>(this, TrackAuthStateFailed);
            Messenger.Default.Register<AnalyticsAdStartedMessage>(this, TrackAdStarted);
            Messenger.Default.Register<AnalyticsAdCompletedMessage>(this, TrackAdCompleted);
            Messenger.Default.Register<AnalyticsFeaturedPositionMessage>(this, TrackFeaturedPosition);
            Messenger.Default.Register<AnalyticsTopLevelPivotChangeMessage>(this, TrackTopLevelPivotChange);
        }

        /// <summary>
        /// Must mirror StartService type for type and handler for handler, since Unregister with a
        /// specific action removes only that pairing; a registration missing here keeps the
        /// messenger delivering to this instance after stopping.
        /// </summary>
        public void StopService()
        {
            Messenger.Default.Unregister<AnalyticsEpisodeStartedMessage>(this, TrackEpisodeStarted);
            Messenger.Default.Unregister<AnalyticsEpisodeCompletedMessage>(this, TrackEpisodeCompleted);
            Messenger.Default.Unregister<AnalyticsVideoStartedMessage>(this, TrackVideoStarted);
            Messenger.Default.Unregister<AnalyticsVideoViewMessage>(this, TrackVideoView);
            Messenger.Default.Unregister<AnalyticsVideoCompletedMessage>(this, TrackVideoCompleted);
            Messenger.Default.Unregister<AnalyticsShareResponseMessage>(this, TrackShareAction);
            Messenger.Default.Unregister<AnalyticsSearchRequestMessage>(this, TrackSearchRequest);
            Messenger.Default.Unregister<AnalyticsAuthStateChangedMessage>(this, TrackAuthStateChanged);
            Messenger.Default.Unregister<AnalyticsAuthBeginMessage>(this, TrackAuthBegin);
            Messenger.Default.Unregister<AnalyticsAuthSuccessMessage>(this, TrackAuthSuccess);
            Messenger.Default.Unregister<AnalyticsAuthLogoutMessage>(this, TrackAuthLogout);
            Messenger.Default.Unregister<AnalyticsAuthStateFailedMessage>(this, TrackAuthStateFailed);
            Messenger.Default.Unregister<AnalyticsAdStartedMessage>(this, TrackAdStarted);
            Messenger.Default.Unregister<AnalyticsAdCompletedMessage>(this, TrackAdCompleted);
            Messenger.Default.Unregister<AnalyticsFeaturedPositionMessage>(this, TrackFeaturedPosition);
            Messenger.Default.Unregister<AnalyticsTopLevelPivotChangeMessage>(this, TrackTopLevelPivotChange);
        }
    }
}
