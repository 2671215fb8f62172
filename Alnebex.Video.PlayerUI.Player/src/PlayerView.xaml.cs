/*
 * Drives video playback on top of the Silverlight Media Framework player: the constructor
 * subscribes to player events and applies the ad settings, the Loaded handlers build the info
 * overlay, transport buttons and messenger registrations, and OnNavigating tears all of it down.
 * Player events update shared flags (IsInAd, _isAdComplete, currentAdPodPosition, the last marker
 * passed or skipped, lastPosition), and those flags decide which analytics calls go to
 * PlayerViewModel. Ad events start and stop a once-a-second countdown and label each ad pod as
 * preroll, postroll or a chapter by playback position. Timeline updates map the position to the
 * last marker passed and report starts and completions when that marker changes. Leaving the view
 * saves progress only for a started, unfinished video, then stops and disposes the player.
 */
namespace Alnebex.Video.PlayerUI.Player
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Net;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Navigation;
    using System.Windows.Threading;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.SilverlightMediaFramework.Core;
    using Microsoft.SilverlightMediaFramework.Core.Media;
    using Microsoft.SilverlightMediaFramework.Plugins;
    using Microsoft.SilverlightMediaFramework.Plugins.Advertising.VPAID;
    using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
    using Microsoft.SilverlightMediaFramework.Plugins.Primitives.Advertising;
    using Microsoft.Web.Media.SmoothStreaming;
    using Microsoft.Xbox.Controls;
    using Microsoft.Xbox.Input;
    using Microsoft.Xbox.Media;
    using Microsoft.Xbox.Samples.Video;
    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.Exceptions;
    using Microsoft.Xbox.Samples.Video.Common.Helpers;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Microsoft.Xbox.Samples.Video.UI;

    /// <summary>
    /// Provides a UI for media playback.
    /// </summary>
    public partial class PlayerView : CoreView
    {
        #region Private members

        /// <summary>
        /// Podposition for preroll Ad.
        /// </summary>
        private const string prerollAdPodPosition = "PrerollAd";

        /// <summary>
        /// Podposition for postroll Ad.
        /// </summary>
        private const string postrollAdPodPosition = "PostrollAd";

        /// <summary>
        /// Share of the video duration that counts as the episode being completed.
        /// </summary>
        private const double ANALYTICS_VIDEO_CONCLUDED_PERCENTAGE = 0.98;

        /// <summary>
        /// Number of seconds of playback video before counting as completed.
        /// </summary>
        private int AnalyticsVideoCompletedSeconds;

        /// <summary>
        /// Episode Completed event fired if true
        /// </summary>
        private bool IsEpisodeCompleted;

        /// <summary>
        /// Value indicating that last marker was passed on resume
        /// </summary>
        private bool IsResumeProgress;

        /// <summary>
        /// Was the Video Completed?
        /// </summary>
        private bool videoCompleted = false;

        /// <summary>
        /// True if in ad
        /// </summary>
        private bool isInAd;

        /// <summary>
        /// True if video started playing
        /// </summary>
        private bool videoStarted = false;

        /// <summary>
        /// Last video position
        /// </summary>
        private TimeSpan lastPosition;

        /// <summary>
        /// Time of the last player state change, in order to track buffer timeout
        /// </summary>
        private DateTime lastPlayerStateChange = DateTime.Now;

        /// <summary>
        /// Timer for buffer timeout
        /// </summary>
        private DispatcherTimer bufferTimeoutTimer;

        /// <summary>
        /// Podposition for preroll, postroll or chapter Ad.
        /// </summary>
        private string currentAdPodPosition = "";

        /// <summary>
        /// Timer for Ad countdown text
        /// </summary>
        private DispatcherTimer AdCountdownTimer;

        /// <summary>
        /// Value for when player was previously paused.
        /// </summary>
        private bool WasPrevPaused;

        /// <summary>
        /// Id of the last timeline marker that was skipped over.
        /// </summary>
        private string _lastTimelineMarkerSkipped;
        /// <summary>
        /// Playback position recorded when a marker skip is reported; while
        /// _lastTimelineMarkerSkipped is non-empty it stands in for the live position when
        /// labelling an ad pod, and it lets the first timeline update that lands exactly on it be
        /// ignored.
        /// </summary>
        private TimeSpan _lastSkippedToPosition;
        /// <summary>
        /// False only while the media element is hidden and muted, waiting for the seek to saved
        /// progress; ssme_SeekCompleted turns it back to true and restores opacity and sound.
        /// </summary>
        private bool InitialVisibility = true;
        /// <summary>
        /// Set once _AddNewButtons has added the Share and bookmark buttons; TransportBar_Loaded
        /// reads its earlier value so button handlers are attached on the first load only.
        /// </summary>
        private bool ButtonsAdded;

        /// <summary>
        /// True once the current ad has completed.
        /// </summary>
        private bool _isAdComplete;
        /// <summary>
        /// Id of the latest marker at or before the position seen on the previous timeline update;
        /// a different id on a later update triggers tracking, and the empty string means no marker
        /// passed yet.
        /// </summary>
        private string _lastTimelineMarkerPassed;

        /// <summary>
        /// Created in PlayerView_Loaded; the focus handlers and TransportBar_Loaded dereference it,
        /// so they rely on that handler having run first.
        /// </summary>
        internal VideoInfoOverlay _videoInfoOverlay;

        /// <summary>
        /// Smooth streaming element taken from the adaptive plugin once it has loaded; its
        /// MediaOpened and SeekCompleted events hide and then reveal the picture around the seek to
        /// saved progress.
        /// </summary>
        private SmoothStreamingMediaElement mediaElement;
        #endregion Private members

        /// <summary>
        /// Gets or sets value indicating that player is in ad.
        /// </summary>
        private bool IsInAd
        {
            get
            {
                return this.isInAd;
            }

            set
            {
                this.isInAd = value;
                // The same flag is pushed to the view model so its bindings and tracking see the
                // ad state as well.
                this.PlayerViewModel.IsInAd = value;
            }
        }

        /// <summary>
        /// Gets the view model cast to PlayerViewModel
        /// </summary>
        private PlayerViewModel PlayerViewModel
        {
            get
            {
                // The as-cast gives null when ViewModel is some other type; most members below
                // dereference the result without a null check.
                return this.ViewModel as PlayerViewModel;
            }
        }
        /// <summary>
        /// Buffering, opening and stopped states count as not playing, so Player_TimelineChanged
        /// records no position or markers while the player buffers.
        /// </summary>
        private bool IsPlaying
        {
            get
            {
                return this.Player.PlayState == MediaPluginState.Playing || this.Player.PlayState == MediaPluginState.Paused
                    || this.Player.PlayState == MediaPluginState.ForwardRewind;
            }
        }

        /// <summary>
        /// Initializes a new instance of the PlayerView class.
        /// </summary>
        public PlayerView()
        {
            this.InitializeComponent();
            // Resolved before any handler is registered, because the handlers and the RootElement
            // assignment below all read PlayerViewModel.
            this.ViewModel = IoC.Get<PlayerViewModel>();
            this.Loaded += this.PlayerView_Loaded;
            this.Unloaded += this.PlayerView_Unloaded;
            // With caching disabled each visit builds a new PlayerView, so flags such as
            // ButtonsAdded begin at their defaults every time.
            this.NavigationCacheMode = NavigationCacheMode.Disabled;

            // Attaches the player event handlers; OnNavigating makes the matching call with false
            // to detach them.
            _RegisterPlayerHandlers(true);
            // Assigns ad timeout settings
            this.Player.AdInitTimeout = Settings.AdInitTimeout;
            this.Player.AdStartTimeout = Settings.AdStartTimeout;
            this.Player.AdStopTimeout = Settings.AdStopTimeout;
            // A single boolean setting chooses the policy: true gives Abort, false gives Continue.
            this.Player.AdFailurePolicy = Settings.AdFailurePolicyIsAbort ? FailurePolicyEnum.Abort : FailurePolicyEnum.Continue;

            // Sits outside _RegisterPlayerHandlers, so the call with false in OnNavigating leaves
            // this subscription in place.
            this.Player.MediaCommand += this.Player_MediaCommand;

            // Advertising metadata is added only when ads are enabled at all; with AdType.Off the
            // player gets no advertising entries.
            if (Settings.AdType != AdType.Off)
            {
                this.Player.GlobalConfigMetadata.Add("Microsoft.Advertising.ApplicationID", "YOUR_AD_APPLICATION_ID");
                // The smooth-streaming and schedule-clip flags are turned on only for
                // Smooth ads.
                this.Player.GlobalConfigMetadata.Add("Microsoft.Advertising.IsSmoothEnabled", Settings.AdType == AdType.Smooth ? "True" : "False");
                // For example AdType.Smooth writes "True" to both flags, while any other enabled
                // type writes "False" to both.
                this.Player.GlobalConfigMetadata.Add("Microsoft.Advertising.Vpaid.IsScheduleClipEnabled", Settings.AdType == AdType.Smooth ? "True" : "False");
            }

            // Hands the layout root to the view model so it can reach the visual tree of this
            // view.
            this.PlayerViewModel.RootElement = LayoutRoot;
        }

        /// <summary>
        /// Handles a media command sent to the player.
        /// </summary>
        /// <param name="sender"> sender</param>
        /// <param name="e"> event args for new state</param>
        private void Player_MediaCommand(object sender, MediaCommandEventArgs e)
        {
            // A Block command while the transport overlay is showing hides its status and moves
            // focus to the video info overlay, which exists only after PlayerView_Loaded.
            if (e.MediaCommand == MediaCommand.Block && this.Player.MediaTransport.IsOverlayVisible)
            {
                this.Player.MediaTransport.HideStatus();
                _videoInfoOverlay.Focus();
            }
        }

        /// <summary>
        /// True attaches and false detaches. The two MediaTransport handlers appear only in the
        /// detach branch because Player_Loaded attaches them once the transport has loaded.
        /// </summary>
        private void _RegisterPlayerHandlers(Boolean register)
        {
            if (register)
            {
                this.Player.MediaPluginRegistered += Player_MediaPluginRegistered;

                this.Player.MediaOpened += Player_MediaOpened;
                this.Player.MediaEnded += Player_MediaEnded;
                this.Player.MediaFailed += Player_MediaFailed;
                this.Player.PlayStateChanged += Player_PlayStateChanged;

                this.Player.Back += Player_Back;
                this.Player.TimelineChanged += Player_TimelineChanged;
                this.Player.TimelineMarkersChanged += Player_TimelineMarkersChanged;
                this.Player.TimelineMarkerReached += Player_TimelineMarkerReached;
                this.Player.TimelineMarkerSkipped += this.Player_TimelineMarkerSkipped;

                this.Player.AdLoaded += Player_AdLoaded;
                this.Player.AdStopped += Player_AdStopped;
                // Success and failure both route to OnAdComplete, so _isAdComplete becomes true
                // however the ad ends.
                this.Player.AdSucceeded += OnAdComplete;
                this.Player.AdFailed += OnAdComplete;

                // Player.Loaded attaches the transport-level handlers, which need the
                // MediaTransport to exist.
                this.Player.Loaded += Player_Loaded;
            }
            else
            {
                this.Player.MediaOpened -= Player_MediaOpened;
                this.Player.MediaEnded -= Player_MediaEnded;
                this.Player.MediaFailed -= Player_MediaFailed;
                this.Player.PlayStateChanged -= Player_PlayStateChanged;

                this.Player.Back -= Player_Back;
                this.Player.TimelineChanged -= Player_TimelineChanged;
                this.Player.TimelineMarkersChanged -= Player_TimelineMarkersChanged;
                this.Player.TimelineMarkerReached -= Player_TimelineMarkerReached;
                this.Player.TimelineMarkerSkipped -= this.Player_TimelineMarkerSkipped;

                this.Player.MediaTransport.IsOverlayVisibleChanged -= MediaTransport_IsOverlayVisibleChanged;
                this.Player.MediaTransport.TransportBar.Loaded -= TransportBar_Loaded;

                this.Player.AdLoaded -= Player_AdLoaded;
                this.Player.AdStopped -= Player_AdStopped;
                this.Player.AdSucceeded -= OnAdComplete;
                this.Player.AdFailed -= OnAdComplete;

                this.Player.Loaded -= Player_Loaded;
            }
        }

        #region Player handlers

        private void Player_TimelineMarkerSkipped(object sender, CustomEventArgs<TimelineMediaMarker> e)
        {
            // The position is taken as the skip is reported; GetCurrentAdPodPosition and
            // Player_TimelineChanged compare against it until the skip id is cleared.
            _lastSkippedToPosition = this.Player.PlaybackPosition;
            _lastTimelineMarkerSkipped = e.Value.Id;
        }

        private void _RemoveOldButtons()
        {
            // Only the first button targeting Unblock is removed; when none exists the collection
            // is left unchanged.
            TransportBarButton remove = this.Player.MediaTransport.TransportBarButtons.FirstOrDefault(w => w.TargetMediaCommand == MediaCommand.Unblock);
            if (null != remove)
            {
                this.Player.MediaTransport.TransportBarButtons.Remove(remove);
            }
        }

        private void _AddNewButtons()
        {
            // Runs its body once per view instance, so later TransportBar loads don't add
            // duplicate buttons.
            if (!ButtonsAdded)
            {
                // Button style is read from a property on the player and applied to the new
                // buttons and to the closed caption button.
                Style tbbStyle = (Style)this.Player.GetValue(RefAppPlayer.TransportBarButtonStyleProperty);


                TransportBarButton shareBtn = new TransportBarButton();
                TextBlock btnContent = new TextBlock();
                btnContent.Text = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("PlayerShareButtonText");
                shareBtn.Name = "ShareButton";
                shareBtn.Content = btnContent;
                shareBtn.StatusText = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("ShareContent");
                shareBtn.Click += newTBShare_Click;
                // Bindings without an explicit Source resolve against the button's DataContext, so
                // IsShareEnabled is looked up there.
                shareBtn.SetBinding(TransportBarButton.IsEnabledProperty, new Binding("IsShareEnabled"));
                shareBtn.Style = tbbStyle;
                this.Player.MediaTransport.TransportBarButtons.Add(shareBtn);

                TransportBarButton bookmarkBtn = new TransportBarButton();
                // Caption, status text and command are all bound, so the bookmark button follows
                // view model changes without code here.
                bookmarkBtn.SetBinding(TransportBarButton.ContentProperty, new Binding("PlayerWatchlistBtnCaption"));
                bookmarkBtn.SetBinding(TransportBarButton.StatusTextProperty, new Binding("PlayerWatchlistBtnStatusText"));
                bookmarkBtn.SetBinding(TransportBarButton.CommandProperty, new Binding("BookmarkCommand"));
                bookmarkBtn.Style = tbbStyle;
                this.Player.MediaTransport.TransportBarButtons.Add(bookmarkBtn);

                // The closed caption button is found by its literal status text; if no button has
                // exactly "Closed Captions" it is not restyled. Player_MediaOpened relies on the
                // same text.
                TransportBarButton ccBtn = this.Player.MediaTransport.TransportBarButtons.FirstOrDefault(w => w.StatusText == "Closed Captions");
                if (ccBtn != null)
                {
                    ccBtn.Style = tbbStyle;
                }

                ButtonsAdded = true;
            }
        }
        private void Player_MediaFailed(object sender, CustomEventArgs<Exception> e)
        {
            // Any media failure leads to the same server error prompt with retry or exit options.
            OnIssueWithMediaPlayback();
        }

        private void Player_PlayStateChanged(object sender, CustomEventArgs<MediaPluginState> e)
        {
            // The first Paused sets the flag; a second Paused while the flag is set falls through
            // to the last branch, which refreshes the timestamp and clears the flag.
            if (e.Value == MediaPluginState.Paused && !WasPrevPaused)
            {
                WasPrevPaused = true;
            }
            else if (e.Value == MediaPluginState.Buffering)
            {
                // Marks when buffering began; any later state change overwrites it, which is what
                // cancels the timeout check below.
                lastPlayerStateChange = DateTime.Now;
                // Example with a 30 second timeout: buffering at t=0, playing at t=10, buffering
                // again at t=12; the callback at t=30 finds Buffering but diff is 18, so no error.
                // Each Buffering state replaces the stored timer reference, and only the latest is
                // stopped in OnNavigating.
                bufferTimeoutTimer = DispatcherTimerHelper.On(TimeSpan.FromSeconds(Settings.PlayerSecondsForBufferingTimeout), () =>
                {
                    var diff = DateTime.Now - lastPlayerStateChange;

                    if (this.Player.PlayState == MediaPluginState.Buffering && diff.TotalSeconds >= Settings.PlayerSecondsForBufferingTimeout)
                    {
                        OnIssueWithMediaPlayback();
                    }
                });
            }
            else
            {
                // Any other state refreshes the timestamp, so a pending buffering callback sees a
                // small difference and does nothing.
                lastPlayerStateChange = DateTime.Now;

                // reset the previously being paused state flag
                if (this.WasPrevPaused)
                {
                    this.WasPrevPaused = false;
                }
            }
        }

        private void Player_AdLoaded(object sender, ActiveCreativeEventArgs args)
        {
            IsInAd = true;

            // True means the previous ad finished, or MediaOpened reset it, so this ad opens a new
            // pod and its position is computed; false means another creative in the same pod,
            // which keeps the earlier pod label.
            var isPreviousAdStopEventCompleted = _isAdComplete;
            _isAdComplete = false;
            // Each call creates a new countdown timer; StopAdCountdown stops it and clears the
            // reference.
            StartAdCountdown();

            if (isPreviousAdStopEventCompleted)
            {
                currentAdPodPosition = GetCurrentAdPodPosition();
            }

            // Pod label is computed before tracking so the start event carries it.
            this.PlayerViewModel.TrackAdStart(currentAdPodPosition);
        }

        void Player_AdStopped(object sender, ActiveCreativeEventArgs args)
        {
            // The countdown stops before tracking so no further tick rewrites the text during
            // teardown.
            StopAdCountdown();
            
            this.PlayerViewModel.TrackAdCompleted(currentAdPodPosition);
            // Only a completed postroll pod leads to the content complete view; a stop with
            // _isAdComplete still false is treated as mid-pod.
            if (_isAdComplete && currentAdPodPosition == postrollAdPodPosition)
            {
                GoToContentCompleteView();
            }

            // Ad mode ends only after completion; otherwise IsInAd stays true and the pod label is
            // kept for the next creative.
            if (_isAdComplete)
            {
                currentAdPodPosition = "";
                IsInAd = false;
            }
        }

        /// <summary>
        /// Labels the current ad by position, using a 5 second window. Example with duration 20:00
        /// and chapters beginning at 0:00 and 10:00: 0:03 gives PrerollAd, 19:57 or 20:04 gives
        /// PostrollAd, 12:00 gives "Chapter 2". A position before every chapter begin, or with no
        /// chapters, also gives PostrollAd.
        /// </summary>
        private string GetCurrentAdPodPosition()
        {
            TimeSpan adPositionOffset = TimeSpan.FromSeconds(5);
            // Outside advertising the label is empty, which Player_AdStopped also uses as the
            // cleared value.
            if (!this.Player.IsAdvertising)
            {
                return "";
            }

            TimeSpan currentPlaybackPosition = this.Player.PlaybackPosition;
            // After a marker skip, the position where the skip landed is used instead of the live
            // position.
            if (!String.IsNullOrEmpty(_lastTimelineMarkerSkipped))
            {
                currentPlaybackPosition = _lastSkippedToPosition;        
            }
              
            TimeSpan duration = this.PlayerViewModel.Program.Duration;
            if (currentPlaybackPosition >= TimeSpan.Zero && currentPlaybackPosition <= adPositionOffset)
            {
                return prerollAdPodPosition;
            }
            else if (currentPlaybackPosition <= duration.Add(adPositionOffset) && currentPlaybackPosition >= duration.Subtract(adPositionOffset))
            {
                return postrollAdPodPosition;
            }

            // Chapters come from the first playlist entry, so the playlist must hold at least one
            // item here.
            List<Chapter> chapters = this.Player.Playlist[0].Chapters;
            if (chapters.Count > 0)
            {
                // Scanning backward, the first chapter whose Begin is at or before the position is
                // the one in progress; the label is 1-based, so index 1 becomes "Chapter 2".
                for (int i = chapters.Count - 1; i >= 0 ; i--)
                {
                    TimeSpan begin = chapters[i].Begin;
                    if (currentPlaybackPosition >= begin)
                    {                       
                        return string.Format("Chapter {0}", i + 1);
                    }
                }
            }

            // Positions matching no chapter fall back to the postroll label.
            return postrollAdPodPosition;
        }
        private void OnIssueWithMediaPlayback()
        {
            // Sent through the messenger, so the error view handles navigation; Retry goes back
            // two steps in the navigation history.
            Messenger.Default.Send(new NavigateToErrorMessage(
                        new ErrorData()
                        {
                            Title = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle"),
                            Message = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage"),
                            ErrorOptionsProvided = ErrorOptions.RetryOrExitApplication,
                            ActionOnRetry = () =>
                            {
                                Messenger.Default.Send(new NavigateBackMessage { Steps = 2 });
                            },
                        }));
        }

        #endregion

        #region Event handlers

        private void PlayerView_Unloaded(object sender, RoutedEventArgs e)
        {
            // OnNavigating unregisters these as well, so whichever of the two runs first does it.
            Messenger.Default.Unregister<NavigatingMessage>(this, this.OnNavigating);
             Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, this.OnUserSignedOut);
        }

        private void PlayerView_Loaded(object sender, RoutedEventArgs e)
        {
            // player must register vui commands not the core view model
            this.RegisterVuiCommands();
            // Background music pauses while the player is shown; OnNavigating resumes it.
            MusicPlayer.Pause();
            Messenger.Default.Register<NavigatingMessage>(this, this.OnNavigating);
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, this.OnUserSignedOut);

            //Initializes the Video Info overlay.
            _videoInfoOverlay = new VideoInfoOverlay();
            // The overlay shares this view's view model and data context, so its bindings see the
            // same program state.
            _videoInfoOverlay.ViewModel = this.PlayerViewModel;
            _videoInfoOverlay.DataContext = this.PlayerViewModel;
            _videoInfoOverlay.PlayerBar = this.Player.MediaTransport;
            // PlayerBar is assigned before SetupNavigation is called.
            _videoInfoOverlay.SetupNavigation();
            // Placing the overlay in the upper overlay content makes it appear with the transport
            // controls.
            this.Player.MediaTransport.UpperOverlayContent = _videoInfoOverlay;

        }

        private void Player_Loaded(object sender, RoutedEventArgs e)
        {
            // Default VUI bar commands are added again here once the player control has loaded, on
            // top of the call in RegisterVuiCommands.
            this.Player.AddDefaultVuiBarCommands();

            // respect user preferences for sending usage data
            this.Player.MediaTransport.IsPlayCountUsageEnabled = IoC.Get<IUserSettingsDataRepository>().SendUsageData;
            // Both handlers are detached in _RegisterPlayerHandlers(false) during OnNavigating.
            this.Player.MediaTransport.IsOverlayVisibleChanged += MediaTransport_IsOverlayVisibleChanged;
            this.Player.MediaTransport.TransportBar.Loaded += TransportBar_Loaded;
        }

        /// <summary>
        /// Client used to handle when the MediaTransport control visiblity is turned off so 
        /// that the content focusable might need to set focus.
        /// </summary>
        /// <param name="sender"> Rectangle Sender/Parent</param>
        /// <param name="e"> EventsArgs</param>
        private void MediaTransport_IsOverlayVisibleChanged(object sender, EventArgs e)
        {
            // All three objects are checked because the overlay exists only after
            // PlayerView_Loaded and this can fire at other times.
            if (this.Player != null && this.Player.MediaTransport != null && _videoInfoOverlay != null)
            {
                // Retain the visibility state information for future use and reevaluation
                bool smfPlayerOverlayIsVisible = this.Player.MediaTransport.IsOverlayVisible;

                // If the SMF Panel is not visible, then focus should be returned to this class to enable Game Pad
                if (!smfPlayerOverlayIsVisible && !(FocusManager.GetFocusedElement() is TransportBarButton))
                {
                    // Focus goes back to the player only when it isn't already on a transport bar
                    // button, so a button the user is on keeps focus.
                    this.Player.Focus();
                }

                // The info overlay shows and hides together with the transport overlay.
                _videoInfoOverlay.Visibility = smfPlayerOverlayIsVisible ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        private void OnNavigating(NavigatingMessage message)
        {
            // Marks the view model as leaving before teardown so its later calls can take that
            // into account.
            this.PlayerViewModel.IsNavigatingBack = true;
            Messenger.Default.Unregister<NavigatingMessage>(this);
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this);
            // Progress is saved only with no retry pending, after TransportBar_Loaded marked the
            // video started, and before it completed; lastPosition comes from
            // Player_TimelineChanged.
            if (this.Player.RetryState == SMFPlayer.RetryStateEnum.None && videoStarted && !videoCompleted)
            {
                this.PlayerViewModel.SetProgress(lastPosition);
            }

            UnregisterVuiCommands();
            // Detaches player events before Stop and Dispose so their state changes don't reach
            // these handlers.
            _RegisterPlayerHandlers(false);

            // Stops the most recent buffering timer so its callback can't raise an error after
            // leaving.
            if (bufferTimeoutTimer != null)
            {
                bufferTimeoutTimer.Stop();
                bufferTimeoutTimer = null;
            }

            StopAdCountdown();

            // Playback is stopped before the player is disposed.
            this.Player.Stop();
            // Exceptions from Dispose are swallowed so the music resume below still runs.
            try
            {
                this.Player.Dispose();
            }
            catch { } // defect 888965: Player_AdLoaded throws internally when navigating from player to Alnebex page

            // Resumes the background music paused in PlayerView_Loaded.
            MusicPlayer.Resume();
        }

        private void OnUserSignedOut(XboxLiveUserSignedOutMessage message)
        {
            // The provider may be null; the check below then skips navigation entirely.
            ISignedInGamersProvider signedInGamersProvider = IoC.Get<ISignedInGamersProvider>();

            // If the signed-in users still have Xbox Live access but no premium video access, go back.
            if (signedInGamersProvider != null && signedInGamersProvider.SignedInGamersHaveXboxLiveAccess() && !signedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
            {
                // Goes back only when the remaining users keep Xbox Live access but lack premium
                // video access.
                this.NavigateBack();
            }
        }

        private void TransportBar_Loaded(object sender, RoutedEventArgs e)
        {
            // Styles are applied before the buttons are changed, so the buttons pick up the new
            // button style.
            _SetTransportBarStyles();
            this._RemoveOldButtons();
            // The buttons' handlers are attached on the first load only, as the buttons are added.
            bool buttonsHooked = ButtonsAdded;
            // After this call ButtonsAdded is true, while buttonsHooked still holds its value from
            // before the call.
            this._AddNewButtons();


            // Button the video info overlay returns focus to.
            _videoInfoOverlay.FocusTransportBarButton = this.Player.MediaTransport.TransportBarButtons.FirstOrDefault(w => w.TargetMediaCommand == MediaCommand.Block);
            
            // Caption stream selection happens each time the transport bar loads.
            SelectClosedCaption();


            // A fresh load (no retry) resets completion and position and marks the video as
            // started for progress saving.
            if (this.Player.RetryState == SMFPlayer.RetryStateEnum.None)
            {
                videoCompleted = false;
                lastPosition = TimeSpan.Zero;
                videoStarted = true;
            }

            ObservableCollection<TransportBarButton> transportBarButtons = this.Player.MediaTransport.TransportBarButtons;

            // Handlers are attached on the first load only; later loads reuse the same buttons and
            // would otherwise attach them twice.
            if (transportBarButtons != null && !buttonsHooked)
            {
                foreach (var button in transportBarButtons)
                {
                    if (button.TargetMediaCommand == MediaCommand.Block)
                    {
                        // Clicking a Block button also hides the transport status, matching the
                        // Block handling in Player_MediaCommand.
                        button.Click += (s, clickArgs) =>
                        {
                            this.Player.MediaTransport.HideStatus();
                        };
                    }

                    // Gamepad handlers on every button let A or a strong stick push move focus to
                    // the info overlay.
                    button.GamePadButtonDown += OnGamePadButtonDown;
                    button.GamePadThumbStickMoved += OnGamePadThumbStickMoved;
                }
            }

            // In Kinect input mode the transport overlay is shown as soon as the bar loads.
            if (Kinect.CurrentInputModality == InputModality.Kinect)
            {
                // With Kinect mode, show the media transport in order to focus on the content.
                this.Player.MediaTransport.ShowOverlay(true);
            }
        }

        private void _SetTransportBarStyles()
        {
            // Finds the first Grid under the transport, then the named panel grid and transport
            // bar inside it; any missing part is skipped.
            Grid customControlPanelContainer = VisualTreeQueryHelper.FindFirstChild<Grid>(this.Player.MediaTransport);
            if (customControlPanelContainer != null)
            {
                Grid customControlPanelGrid = (Grid)customControlPanelContainer.FindName("CustomControlPanelGrid");
                if (customControlPanelGrid != null)
                {
                    TransportBar ms = (TransportBar)customControlPanelGrid.FindName("TransportBar");
                    if (ms != null)
                    {
                        ms.Style = (Style)this.Player.GetValue(RefAppPlayer.TransportBarStyleProperty);
                    }
                }

                if (customControlPanelGrid != null)
                {
                    // Panel grid style is applied separately from the transport bar style, under
                    // the same null check.
                    customControlPanelGrid.Style = (Style)this.Player.GetValue(RefAppPlayer.CustomControlPanelGridStyleProperty);
                }
            }

            // Transport button style is set whether or not the grids were found.
            this.Player.MediaTransport.TransportBarButtonStyle = (Style)this.Player.GetValue(RefAppPlayer.TransportBarButtonStyleProperty);
        }

        private void Player_MediaOpened(object sender, EventArgs e)
        {
            // New media resets per-video flags; _isAdComplete starts true so the first ad loaded
            // computes its pod label.
            IsEpisodeCompleted = false;
            IsResumeProgress = false;
            _isAdComplete = true;
            _lastTimelineMarkerSkipped = null;

            _lastTimelineMarkerPassed = "";
            // Example: a duration of 1800.5 seconds times 0.98 gives 1764.49, floored to 1764.
            AnalyticsVideoCompletedSeconds = (int)Math.Floor(this.PlayerViewModel.Program.Duration.TotalSeconds * ANALYTICS_VIDEO_CONCLUDED_PERCENTAGE);

            // enable the captions media button only when the program has captions
            TransportBarButton button = this.Player.MediaTransport.TransportBarButtons.FirstOrDefault(w => w.StatusText == "Closed Captions");
            if (button != null)
            {
                // The captions button is enabled only when the program has captions.
                button.IsEnabled = this.PlayerViewModel.IsCloseCaption;
            }


            this.PlayerViewModel.IsPreparingVideoPlaying = false;
            // A non-zero saved progress means a resume, so the next timeline update only records
            // the current marker instead of tracking it.
            if (!this.PlayerViewModel.Progress.Equals(TimeSpan.Zero))
            {
                IsResumeProgress = true;
            }
        }

        private void OnAdComplete(object sender, EventArgs e)
        {
            // Set on ad success or failure; Player_AdStopped and Player_AdLoaded read it to decide
            // pod boundaries.
            _isAdComplete = true;
            StopAdCountdown();
        }

        private void StartAdCountdown()
        {
            // The countdown text is shown at once but stays empty until the first tick, one second
            // later.
            AdCountdownText.Visibility = System.Windows.Visibility.Visible;
            AdCountdownTimer = new DispatcherTimer();
            AdCountdownTimer.Tick += (adSender, e) =>
            {
                // Example: end 30.9 s and position 12.4 s truncate to 30 and 12, showing 18
                // seconds; at a remainder of 1 or 0 the plain advertisement label shows instead.
                var endPositionSeconds = (int)this.Player.MediaTransport.EndPosition.TotalSeconds;
                var positionSeconds = (int)this.Player.MediaTransport.Position.TotalSeconds;
                var remainingSeconds = Math.Max(0, endPositionSeconds - positionSeconds);
                if (remainingSeconds > 1)
                {
                    AdCountdownText.Text = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.Format("AdCountdown", remainingSeconds);
                }
                else
                {
                    AdCountdownText.Text = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("Advertisement");
                }
            };

            // Ticks every second for as long as the timer runs.
            AdCountdownTimer.Interval = TimeSpan.FromSeconds(1);
            AdCountdownTimer.Start();
        }

        private void StopAdCountdown()
        {
            // Returns early, so calling it when no countdown runs changes nothing.
            if (AdCountdownTimer == null)
            {
                return;
            }
            AdCountdownTimer.Stop();
            AdCountdownTimer = null;

            AdCountdownText.Visibility = System.Windows.Visibility.Collapsed;
            AdCountdownText.Text = string.Empty;
        }

        private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            if (e.Button == GamePadButton.A)
            {
                // The event is marked handled only if focus actually moved to the overlay.
                e.Handled = _videoInfoOverlay.Focus();
            }
        }

        private void OnGamePadThumbStickMoved(object sender, GamePadThumbStickMovedEventArgs e)
        {
            // Right stick movement is ignored entirely.
            if (e.Side == GamePadSide.Right)
            {
                return;
            }

            // Only a near-full deflection, YPosition above 0.92, moves focus to the overlay.
            if (e.YPosition > 0.92)
            {
                e.Handled = _videoInfoOverlay.Focus();
            }
        }

        private void Player_MediaEnded(object sender, EventArgs e)
        {
            // During a retry the end of media does not count as completion.
            if (this.Player.RetryState == SMFPlayer.RetryStateEnum.None)
            {
                GoToContentCompleteView();
            }
        }

        private void GoToContentCompleteView()
        {
            // Marking completion first stops OnNavigating from saving progress for this video.
            this.videoCompleted = true;
            this.PlayerViewModel.SetCompleted();
            this.PlayerViewModel.GoToContentCompleteView();
        }

        /// <summary>
        /// Tolerance for the completion check in Player_TimelineChanged: the completion second must
        /// fall strictly within 3 seconds of the position.
        /// </summary>
        private static TimeSpan VideoCompletedSecondsRange = new TimeSpan(0, 0, 3);

        private void Player_TimelineChanged(object sender, EventArgs e)
        {
            // Updates count only while not scrubbing, in a playing, paused or rewinding state,
            // past zero and outside ads.
            if (!this.Player.IsScrubbing && this.IsPlaying && this.Player.PlaybackPosition != TimeSpan.Zero && !this.IsInAd)
            {
                lastPosition = this.Player.PlaybackPosition;

                if (!String.IsNullOrEmpty(_lastTimelineMarkerSkipped))
                {   // A skip happened to cause this to occur
                    // The first update landing exactly on the skipped-to position is ignored; the
                    // skip id stays set until a later update clears it.
                    if (lastPosition == _lastSkippedToPosition)
                    {
                        return;
                    }                   
                }

                // Positions past the program duration are ignored, which excludes postroll time
                // from tracking.
                if (lastPosition > this.PlayerViewModel.Program.Duration)
                {
                    return;
                }

                string markerIdPassed = GetLastTimelineMarkerPassed(lastPosition);

                // On a resume the first update only records the current marker, so markers before
                // the resume point aren't reported.
                if (IsResumeProgress)
                {
                    _lastTimelineMarkerPassed = markerIdPassed;
                    IsResumeProgress = false;
                    return;
                }

                // Tracking happens only when the passed marker changes, so each marker is reported
                // once per crossing.
                if (_lastTimelineMarkerPassed != markerIdPassed)
                {
                    _lastTimelineMarkerPassed = markerIdPassed;
                    // When both the landed-on and the skipped marker are begin markers, only a
                    // video view is reported for the landed-on one instead of a start event.
                    if (markerIdPassed.EndsWith(".begin") && !String.IsNullOrEmpty(_lastTimelineMarkerSkipped) && _lastTimelineMarkerSkipped.EndsWith(".begin"))
                    {
                        // We skipped over an actual activation of an ad/video
                        string normalizedMarkerId = markerIdPassed.Replace(".begin", "");
                        this.PlayerViewModel.TrackVideoView(normalizedMarkerId);
                    }
                    else
                    {
                        this.TrackWithMarkerId(markerIdPassed);
                    }
                }

                // The skip is consumed once a normal update has been processed.
                _lastTimelineMarkerSkipped = null;

                // Example: completion second 1764 and position 1762.5 gives 1764 > 1759.5 and 1764
                // < 1765.5, so completion fires once; at position 1768 the first test fails. Only
                // long-form programs are checked.
                if (!IsEpisodeCompleted && this.PlayerViewModel.Program.IsLongForm)
                {
                    if (AnalyticsVideoCompletedSeconds > (lastPosition - VideoCompletedSecondsRange).TotalSeconds)
                    {
                        if (AnalyticsVideoCompletedSeconds < (lastPosition + VideoCompletedSecondsRange).TotalSeconds)
                        {
                            this.PlayerViewModel.TrackEpisodeCompleted();
                            IsEpisodeCompleted = true;
                        }
                    }
                }

            }
        }

        /// <summary>
        /// Returns the id of the highest-indexed marker whose Begin is at or before the position,
        /// or the empty string when none is.
        /// </summary>
        private string GetLastTimelineMarkerPassed(TimeSpan playbackPosition)
        {
            string markerIdPassed = "";
            for (int i = this.Player.TimelineMarkers.Count - 1; i >= 0; i--)
            {
                TimelineMediaMarker timelineMarkerPassed = this.Player.TimelineMarkers[i];
                if (playbackPosition >= timelineMarkerPassed.Begin)
                {
                    markerIdPassed = timelineMarkerPassed.Id;
                    break;
                }
            }

            return markerIdPassed;
        }

        private void Player_TimelineMarkerReached(object sender, TimelineMarkerReachedInfo e)
        {
            if (this.IsPlaying == false)
            {
                return;
            }
        }

        private void TrackWithMarkerId(string id)
        {
            // Example: on a long-form program "Chapter 1.begin" starts the episode, "Chapter
            // 2.begin" starts a video, "X.end" completes "X", and ids with neither suffix send
            // nothing. Replace removes every occurrence of the suffix.
            if (id.EndsWith(".begin"))
            {
                string normalizedMarkerId = id.Replace(".begin", "");

                if (this.PlayerViewModel.Program.IsLongForm && normalizedMarkerId.Equals("Chapter 1"))
                {
                    this.PlayerViewModel.TrackEpisodeStart(normalizedMarkerId);
                }
                else
                {
                    this.PlayerViewModel.TrackVideoStart(normalizedMarkerId);
                }
            }
            else if (id.EndsWith(".end"))
            {
                this.PlayerViewModel.TrackVideoCompleted(id.Replace(".end", ""));
            }
        }

        private void Player_TimelineMarkersChanged(object sender, EventArgs e)
        {
            // Runs only when markers exist, so an empty or missing collection is left alone.
            if (this.Player != null && this.Player.TimelineMarkers != null && this.Player.TimelineMarkers.Count > 0)
            {
                this.HideAdTimeLineMarkers();
            }
        }

        /// <summary>
        /// Sets the opacity to 0 for any ad time markers.
        /// </summary>
        private void HideAdTimeLineMarkers()
        {
            // Every marker in TimelineMarkers is made transparent; the markers remain and still
            // drive tracking.
            foreach (var tlMarker in this.Player.TimelineMarkers)
            {
                tlMarker.VisualElement.Opacity = 0;
            }
        }

        #endregion Event handlers

        #region Miscellaneous

        /// <summary>
        /// Called from PlayerView_Loaded; UnregisterVuiCommands undoes it during OnNavigating.
        /// </summary>
        private void RegisterVuiCommands()
        {
            //Registers default playback.
            this.Player.AddDefaultVuiBarCommands();
        }

        private void UnregisterVuiCommands()
        {
            //Unregisters default playback.
            this.Player.RemoveDefaultVuiBarCommands();

            //Removes the custom VUI commands.
            IVuiViewService vuiService = IoC.Get<IVuiViewService>();
            // Custom VUI commands are cleared as well as the default bar commands.
            vuiService.RemoveAllCustomVuiCommands();
        }

        /// <summary>
        /// Handles Back event that is raised from the seekbar overlay purple button
        /// or the player (B key or GP Back). This overrides ContentNavigated event
        /// because the media position should continue from the seekbar overlay.
        /// </summary>
        /// <param name="sender">RefPlayer instance</param>
        /// <param name="e">Event parameters</param>
        private void Player_Back(object sender, EventArgs e)
        {
            // Back from the player goes through the same path as sign-out navigation.
            this.NavigateBack();
        }

        /// <summary>
        /// Navigates back from the player and updates the progress
        /// </summary>
        private void NavigateBack()
        {
            // The countdown stops before the view model navigates so no tick updates text after
            // leaving.
            StopAdCountdown();

            this.PlayerViewModel.NavigateBack();
        }

        /// <summary>
        /// Selects a closed caption stream if there is one defined. This is required
        /// in order for closed captions to appear, and clicking on the XBOX Media
        /// control CCs button, alone, is not enough in the overall playback.
        /// </summary>
        private void SelectClosedCaption()
        {
            StreamMetadata stream;
            // Selection happens only when the view model names a manifest language and a caption
            // stream with exactly that language exists.
            string language = this.PlayerViewModel.ClosedCaptionManifestLanguage;
                
            if (!string.IsNullOrEmpty(language))
            {
                stream = this.Player.AvailableCaptionStreams.Where(i => i.Language == language).FirstOrDefault();
                if (stream != null)
                {
                    this.Player.SelectedCaptionStream = stream;
                }
            }
        }

        void Player_MediaPluginRegistered(object sender, CustomEventArgs<IMediaPlugin> e)
        {
            // Only adaptive plugins are followed; others are ignored.
            IAdaptiveMediaPlugin adaptivePlugin = e.Value as IAdaptiveMediaPlugin;
            if (adaptivePlugin != null)
            {
                // must wait for the plugin to be loaded before the visual element is accessible
                adaptivePlugin.PluginLoaded += adaptivePlugin_PluginLoaded;
            }
        }

        void adaptivePlugin_PluginLoaded(IPlugin obj)
        {
            // The handler removes itself so it runs once per plugin.
            obj.PluginLoaded -= adaptivePlugin_PluginLoaded;

            IAdaptiveMediaPlugin adaptivePlugin = obj as IAdaptiveMediaPlugin;
            if (adaptivePlugin != null)
            {
                // Only a smooth streaming visual element is captured; other element types leave
                // mediaElement unchanged.
                SmoothStreamingMediaElement ssme = adaptivePlugin.VisualElement as SmoothStreamingMediaElement;
                if (ssme != null)
                {
                    mediaElement = ssme;

                    mediaElement.MediaOpened += ssme_MediaOpened;
                    mediaElement.SeekCompleted += ssme_SeekCompleted;

                    // the SmoothStreamingMediaElement will add a networkCredentials cookie for the host if it is lazy initialized
                    // if the adaptive stream is contacted earlier than that, the cookie must be initialized and set
                    // otherwise it wont be able to add the network credential
                    if (ssme.CookieContainer == null)
                    {
                        // A container is created only when none exists, so an existing one is
                        // kept.
                        ssme.CookieContainer = new CookieContainer();
                    }
                }
            }
        }

        private void ssme_SeekCompleted(object sender, SeekCompletedEventArgs e)
        {
            // InitialVisibility is false only after ssme_MediaOpened hid the element for a resume,
            // so only that seek reveals it and unmutes.
            if (!InitialVisibility)
            {
                InitialVisibility = true;
                mediaElement.Opacity = 1;
                this.Player.IsMuted = false;
            }

            // only need to unsubscribe from this event here because SeekCompleted only
            // gets raised if we n have seeked to a different position
            mediaElement.SeekCompleted -= ssme_SeekCompleted;
        }

        private void ssme_MediaOpened(object sender, RoutedEventArgs e)
        {
            // The loading progress bar hides once media opens, whether or not a resume seek
            // follows.
            ProgressBar.Visibility = Visibility.Collapsed;

            // if a non-zero progress exists, the initial media opened event occurs before
            // we seek to the progress value. display nothing until then in order to avoid
            // the player "jump" that occurs when the seek happens
            if (this.PlayerViewModel != null)
            {
                if (!this.PlayerViewModel.Progress.Equals(TimeSpan.Zero))
                {
                    InitialVisibility = false;  // setting this false is required in order to stay hidden for the seek to the progress value
                    // Hidden and muted together so neither picture nor sound plays before the seek
                    // to saved progress.
                    mediaElement.Opacity = 0;
                    this.Player.IsMuted = true;
                }
            }

            // only need to unsubscribe from this event here because MediaOpened only
            // gets raised if we load new media
            mediaElement.MediaOpened -= ssme_MediaOpened;
        }
#endregion Miscellaneous

        private void newTBShare_Click(object sender, RoutedEventArgs e)
        {
            // The click's event args are passed as the command parameter.
            this.PlayerViewModel.ShareCommand.Execute(e);
        }
    }
}
