/*
 * Plays one episode chosen from a list of episodes through an SMFPlayer found in the view. When
 * data is set, it takes the current episode and the list, works out the previous and next entries,
 * runs a parental-rating gate and a subscription check, then gets an optional short media token
 * and a SMIL description before building a single adaptive-streaming playlist item that carries
 * ad, caption, chapter and thumbnail metadata. Each step hands off through callbacks, and the
 * shared IsNavigatingBack flag is checked after several of the asynchronous hops so a page that is
 * leaving stops the chain. Switching episodes always goes through the Program setter, which
 * refreshes the neighbours and re-registers the custom Vui commands. Progress, completion,
 * bookmarks and analytics go to injected repositories and messenger messages keyed on the current
 * Program.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Input;
using System.Xml;
using System.Net.Browser;
using System.Net;
using Microsoft.SilverlightMediaFramework.Core.Media;
using Microsoft.SilverlightMediaFramework.Core;
using Microsoft.SilverlightMediaFramework.Plugins.Primitives;
using Microsoft.SilverlightMediaFramework.Utilities.Metadata;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
using Microsoft.Xbox.Media;
using Microsoft.Xbox.Samples.Video.Common.Exceptions;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using ZalsaTia.Models;
using ZalsaTia.Helpers;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Services.Messages;
using SeldaRel.Models;
using ZalsaTia.Models.Video;
using ZalsaTia.UI;





namespace Alnebex.Video.PlayerUI.Player
{

    
    public class PlayerViewModel : AlnebexCoreViewModel
    {
        public const string PlayerName = "ALNEBEX-XboxPlayer";

        /// <summary>
        /// The [Inject] properties below are expected to be supplied before OnDataSet runs, because
        /// the playback path calls them without null checks.
        /// </summary>
        [Inject]
        public IDeepLinkLaunchService DeepLinkLaunchService { get; set; }

        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        [Inject]
        public IPlaybackProgressDataRepository PlaybackProgressDataRepository { get; set; }

        [Inject]
        public IUserSettingsDataRepository UserSettingsDataRepository { get; set; }

        [Inject]
        public IAlnebexSocialNetworkPostInvoker SocialNetworkPostInvoker { get; set; }

        [Inject]
        public IServerSettings ServerSettings { get; set; }

        [Inject]
        public IPresenceService PresenceService { get; set; }

        [Inject]
        public IAlnebexBookmarkDataRepository BookmarkDataRepository { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }
       
        [Inject]
        public IAuthenticationService AuthenticationService { get; set; }

        /// <summary>
        /// Asks the bookmark repository on every read instead of caching, so the watchlist caption
        /// and status text read after a toggle already show the new state.
        /// </summary>
        public bool IsBookmarked
        {
            get
            {
                return Program != null && BookmarkDataRepository.IsBookmarked(Program);
            }
        }

        /// <summary>
        /// SetPlayer looks up the element named "Player" inside this root, so it must be assigned
        /// before any command or playback step that calls SetPlayer.
        /// </summary>
        public FrameworkElement RootElement { get; set; }
        public SMFPlayer Player;
        /// <summary>
        /// Set by NavigateBack; pending token, SMIL, parental and timer callbacks test it and drop
        /// their work once the page is leaving.
        /// </summary>
        public bool IsNavigatingBack;

        private ObservableCollection<PlaylistItem> playlistItems;
        public ObservableCollection<PlaylistItem> PlaylistItems
        {
            get
            {
                return this.playlistItems;
            }

            set
            {
                this.playlistItems = value;
                this.RaisePropertyChanged("PlaylistItems");
            }
        }      

        private bool isPreparingVideoPlaying;
        /// <summary>
        /// The setter raises change notifications only for the two derived enable flags, not for
        /// this property itself, because it is read through IsPrevVideoEnabled and
        /// IsNextVideoEnabled.
        /// </summary>
        public bool IsPreparingVideoPlaying
        {
            get
            {
                return this.isPreparingVideoPlaying;
            }

            set
            {
                this.isPreparingVideoPlaying = value;
                this.RaisePropertyChanged("IsPrevVideoEnabled");
                this.RaisePropertyChanged("IsNextVideoEnabled");
            }
        }

        private bool isInAd;
        /// <summary>
        /// Entering or leaving an ad disables episode switching and sharing, so the setter notifies
        /// all three derived flags and also rebuilds the share slot on the Vui bar.
        /// </summary>
        public bool IsInAd
        {
            get
            {
                return this.isInAd;
            }

            set
            {
                this.isInAd = value;
                this.RaisePropertyChanged("IsPrevVideoEnabled");
                this.RaisePropertyChanged("IsNextVideoEnabled");
                this.RaisePropertyChanged("IsShareEnabled");
                this.UpdateShareVui();
            }
        }

        private AlnebexEpisodeModel _program;
        /// <summary>
        /// The order in the setter matters: the previous and next episodes are computed from
        /// _allEpisodesModels, which OnDataSet fills before it assigns Program. Setting
        /// IsPreparingVideoPlaying to true first disables the prev/next buttons until playback is
        /// ready. The next episode's blocked flag and the custom Vui commands are refreshed for
        /// every new episode.
        /// </summary>
        public AlnebexEpisodeModel Program
        {
            get
            {
                return this._program;
            }

            set
            {
                this._program = value;
                this.IsPreparingVideoPlaying = true;
                this.RaisePropertyChanged("Program");
                this.FireVideoInfoChangedEvent();
                this.PrevVideo = 
                    AlnebexMediaHelper.GetPreviousVideoFromList(this.Program, this._allEpisodesModels) as AlnebexEpisodeModel;
                this.NextVideo = 
                    AlnebexMediaHelper.GetNextVideoFromList(this.Program, this._allEpisodesModels) as AlnebexEpisodeModel;
                
                this.IsNextVideoBlocked = this.IsContentBlocked(this.NextVideo);
                this.RegisterCustomVui();
            }
        }

        public AlnebexMediaContentCollectionModel ContentCollectionModel { get; private set; }
        
        #region Player Metadata

        private AlnebexEpisodeModel _prevVideo;
        public AlnebexEpisodeModel PrevVideo
        {
            get
            {
                return this._prevVideo;
            }

            set
            {
                this._prevVideo = value;
                this.RaisePropertyChanged("PrevVideo");
                this.RaisePropertyChanged("IsPrevVideoEnabled");
            }
        }

        /// <summary>
        /// True only when a previous episode exists, no playback is being prepared and no ad is
        /// running; IsNextVideoEnabled uses the same three conditions for the next episode.
        /// </summary>
        public bool IsPrevVideoEnabled
        {
            get
            {
                return this._prevVideo != null && !this.IsPreparingVideoPlaying && !this.IsInAd;
            }
        }

        private AlnebexEpisodeModel _nextVideo;
        public AlnebexEpisodeModel NextVideo
        {
            get
            {
                return this._nextVideo;
            }

            set
            {
                this._nextVideo = value;
                this.RaisePropertyChanged("NextVideo");
                this.RaisePropertyChanged("IsNextVideoEnabled");
            }
        }

        public bool IsNextVideoEnabled
        {
            get
            {
                return this._nextVideo != null && !this.IsPreparingVideoPlaying && !this.IsInAd;
            }
        }

        /// <summary>
        /// Reflects whether the parental gate would stop the next episode. It is cleared once the
        /// viewer passes the gate, since isParentalControlDisabled then holds for the rest of this
        /// view model.
        /// </summary>
        private bool isNextVideoBlocked;
        public bool IsNextVideoBlocked
        {
            get
            {
                return this.isNextVideoBlocked;
            }

            set
            {
                this.isNextVideoBlocked = value;
                this.RaisePropertyChanged("IsNextVideoBlocked");
            }
        }

        /// <summary>
        /// Sharing needs both the absence of an ad and permission from the social post invoker;
        /// UpdateShareVui uses this value to decide whether the share slot goes back onto the Vui
        /// bar.
        /// </summary>
        public bool IsShareEnabled
        {
            get
            {
                return !this.IsInAd && this.SocialNetworkPostInvoker.AllowSocialNetworkAccess();
            }
        }

        public bool IsCloseCaption { get; private set; }

        /// <summary>
        /// Builds a new collection on each read, holding one item whose value is the ad request URI
        /// made by GetFreeWheelUri for the current Program.
        /// </summary>
        private MetadataCollection AdvertisingData
        {
            get
            {
                MetadataCollection metadata = new MetadataCollection();
                metadata.Add(
                    new MetadataItem()
                    {
                        Key = "Microsoft.Advertising.FreeWheelUrl",
                        Value = GetFreeWheelUri(this.Program)
                    });

                return metadata;
            }
        }
        #endregion
        /// <summary>
        /// Only AlnebexMediaContentCollectionModel is handled; a ProgramModel throws, and any other
        /// type falls through with Program unchanged. If the episode is blocked, the parental
        /// service is asked and its answer is handled at the end of the dispatcher queue. Approval
        /// turns the gate off for later episodes and continues to the subscription check, unless
        /// the page is already leaving. A refusal navigates back after one second.
        /// </summary>
        public override void OnDataSet()
        {
            if (this.Data == null)
            {
                return;
            }

            if (this.Data is AlnebexMediaContentCollectionModel)
            {
                var collectionModel = this.Data as AlnebexMediaContentCollectionModel;
                this.ContentCollectionModel = collectionModel;
                // The list must be stored before Program is assigned, because the Program setter
                // reads it to find the previous and next episodes.
                this._allEpisodesModels = collectionModel.MediaContentModels;
                this.Program = (AlnebexEpisodeModel)collectionModel.CurrentMediaContentModel;
            }
            else if (this.Data is ProgramModel)
            {
                throw new NotSupportedException("Only AlnebexMediaContentCollectionModel supported");
            }
            
            this.UpdateWatchlistUi();

            if (this.IsContentBlocked(this.Program))
            {
                this.ParentalControlService.CheckPlaybackContentAccessibility(
                    this.Program,
                    canPlayContent => this.BeginInvokeAtEndOfQueue(
                        () =>
                        {
                            if (canPlayContent)
                            {
                                if (!this.IsNavigatingBack)
                                {
                                    this.isParentalControlDisabled = true;
                                    this.IsNextVideoBlocked = false;
                                    this.CheckSubscriptionAndPlay();
                                }
                            }
                            else
                            {
                                DispatcherTimerHelper.On(
                                    TimeSpan.FromSeconds(1),
                                    new Action(this.NavigateBack));
                            }
                        }));
            }
            else
            {
                this.CheckSubscriptionAndPlay();
            }
        }

        /// <summary>
        /// Blocked means the gate is still active and the service rates the content as anything
        /// other than ShowOverRatedContent. Once isParentalControlDisabled is true, this returns
        /// false for every episode.
        /// </summary>
        private bool IsContentBlocked(AlnebexEpisodeModel program)
        {
            return !this.isParentalControlDisabled &&
                   this.ParentalControlService.CheckContentAccessibility(program) !=
                   ContentRatingFilterType.ShowOverRatedContent;
        }

        /// <summary>
        /// Setting IsNavigatingBack first lets async callbacks that are still pending stop
        /// themselves. A deep-linked launch goes to the VOD landing page instead of sending a plain
        /// back message.
        /// </summary>
        public void NavigateBack()
        {
            this.IsNavigatingBack = true;

            if (this.DeepLinkLaunchService.IsApplicationLaunchedDeepLinked)
            {
               
                this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.VodLandingPage));
            }
            else
            {
                this.MessengerInstance.Send<NavigateBackMessage>(new NavigateBackMessage());
            }
        }

        /// <summary>
        /// For McPlus content, a viewer who has Xbox Live access but lacks premium video access is
        /// shown the upsell once the guide is not visible. After the guide closes again,
        /// CheckGoldAccess checks again. Every other case goes straight on to the parental gate and
        /// playback.
        /// </summary>
        private void CheckSubscriptionAndPlay()
        {
            if (this.Program.PurchasingContentType == PurchasingContentType.McPlus &&
                this.SignedInGamersProvider.SignedInGamersHaveXboxLiveAccess() &&
                !this.SignedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
            {
                this.BeginInvoke(
                    () =>
                    NuiGuideHelper.BeginInvokeWhenGuideNotVisible(
                        new Action(() =>
                        {
                            this.SignedInGamersProvider.ShowUpsell();
                            var onIdle = new Action(this.CheckGoldAccess);
                            NuiGuideHelper.BeginInvokeWhenGuideNotVisible(onIdle);
                        })));
            }
            else
            {
                this.CheckIfContentBlockedAndPlayVideo();
            }
        }

        /// <summary>
        /// Runs after the upsell closes. If the viewer still lacks premium video access the page
        /// navigates back; otherwise playback continues. The purchasing type is not checked again
        /// here.
        /// </summary>
        private void CheckGoldAccess()
        {
            if (this.SignedInGamersProvider.SignedInGamersHaveXboxLiveAccess() &&
                !this.SignedInGamersProvider.SignedInGamersHavePremiumVideoAccess())
            {
                this.NavigateBack();
            }
            else
            {
                this.CheckIfContentBlockedAndPlayVideo();
            }
        }

        /// <summary>
        /// Decodes the Base64 token, reads the bytes as UTF-8 and URL-encodes the result. It always
        /// returns the "auth=" prefix, so a null or empty token gives just "auth=".
        /// </summary>
        private string EncodeShortMediaToken(string token)
        {
            string encodedToken = "";
            if (!string.IsNullOrEmpty(token))
            {
                byte[] base64EncodedBytes = Convert.FromBase64String(token);
                encodedToken = HttpUtility.UrlEncode(Encoding.UTF8.GetString(base64EncodedBytes, 0, base64EncodedBytes.Length));
            }

            return "auth=" + encodedToken;
        }

        /// <summary>
        /// Adds format=SMIL to the video URL, joined with '&amp;' when a query already exists and
        /// '?' otherwise. The auth parameter is added only for a non-empty token, and the signature
        /// is computed over the bare videoUrl. The response callback runs off the UI thread, so the
        /// successful result is dispatched back before the callback runs.
        /// </summary>
        private void GetSMIL(string token, string videoUrl, Action<SMILData> callback)
        {
            string seperator = (videoUrl.Contains('?')) ? "&" : "?";
            string mediaUri = videoUrl + seperator + "format=SMIL";

            if (!string.IsNullOrEmpty(token))
            {
                mediaUri += "&" + EncodeShortMediaToken(token);
            }

            mediaUri += "&sig=" + AlnebexVideoRequestHelper.GenerateSignSignature(videoUrl, false);

            HttpWebRequest req = (HttpWebRequest)System.Net.Browser.WebRequestCreator.ClientHttp.Create(new Uri(mediaUri));
            req.Method = "GET";
            req.BeginGetResponse(acb =>
            {
                try
                {
                    HttpWebResponse response = (HttpWebResponse)req.EndGetResponse(acb);
                    Stream s = response.GetResponseStream();
                    StreamReader sr = new StreamReader(s);
                    string strResult = sr.ReadToEnd();
                    response.Close();
                    SMILData smilData = new SMILData();
                    // A SMIL error flag leads to the error page with the server's own message, and
                    // the callback is never invoked, so the playback chain ends here.
                    smilData.ReadFromXml(XmlReader.Create(new StringReader(strResult)));

                    if (smilData.IsException)
                    {
                        this.GotoErrorPage(smilData.ErrorMessage, Localization.GetByLocalizationKey("ErrorPromptHeaderLabel"));
                    }
                    else
                    {
                        Deployment.Current.Dispatcher.BeginInvoke(callback, smilData);
                    }
                }
                catch
                {
                    this.GotoErrorPage();
                }
            }, req);
        }

        /// <summary>
        /// The names of these members are used as localization keys in RegisterCustomVui. Their
        /// order matches the slot indices 0 to 3 used by the Vui bar update methods.
        /// </summary>
        private enum ECustomVuiCmds
        {
            ProgramInfo,
            Broadcast,
            VuiAddFavorite,
            VuiRemoveFavorite
        }

        /// <summary>
        /// Splits the episode's comma-separated CuePoints and parses each piece with
        /// TimeSpan.Parse. A null or empty string gives an empty list. Example: "00:10:00,00:20:00"
        /// gives 10 and 20 minutes.
        /// </summary>
        private List<TimeSpan> GetCuePoints(AlnebexEpisodeModel program)
        {
            var positions = new List<TimeSpan>();
            if (!string.IsNullOrEmpty(program.CuePoints))
            {
                var times = program.CuePoints.Split(',');
                if (times.Count() > 0)
                {
                    foreach (var time in times)
                    {
                        positions.Add(TimeSpan.Parse(time));
                    }
                }
            }

            return positions;
        }

        /// <summary>
        /// One chapter per cue point, each holding only its start time; an episode without cue
        /// points gets no chapters.
        /// </summary>
        private List<Chapter> CreateChapters(AlnebexEpisodeModel program)
        {
            var chapters = new List<Chapter>();

            var cuepoints = this.GetCuePoints(program);
            if (cuepoints.Count > 0)
            {
                foreach (var cuepoint in cuepoints)
                {
                    chapters.Add(new Chapter() { Begin = cuepoint });
                }
            }

            return chapters;
        }

        /// <summary>
        /// Adds a zero start, so n cue points make n+1 segments, each running to the next cue point
        /// or to the episode duration. Each segment gets a begin marker one second after its start
        /// and an end marker one second before its end. Example: cue points at 10 and 20 minutes
        /// with a 30-minute long-form episode give markers at 0:01 "Chapter 1.begin", 9:59 "Chapter
        /// 1.end", 10:01 "Chapter 2.begin" and so on; short-form ids are just ".begin" and ".end".
        /// </summary>
        private IEnumerable<TimelineMediaMarker> CreateMarkers(AlnebexEpisodeModel program)
        {
            var cuepoints = this.GetCuePoints(program);
            int markerOffsetSeconds = 1;

            cuepoints.Insert(0, TimeSpan.Zero);

            for ( int i=0; i < cuepoints.Count; i++ ) {
                var cuepoint = cuepoints[i];
                // The last segment ends at program.Duration, which is where the final ".end"
                // marker is placed.
                var end = i + 1 < cuepoints.Count ? cuepoints[i+1] : program.Duration;

                string id = program.IsLongForm ? String.Format("Chapter {0}", i+1) : "";

                yield return new TimelineMediaMarker() { Begin = cuepoint.Add(TimeSpan.FromSeconds(markerOffsetSeconds)), 
                    End = cuepoint.Add(TimeSpan.FromSeconds(markerOffsetSeconds)), Id = id+".begin" };
                yield return new TimelineMediaMarker() { Begin = end.Subtract(TimeSpan.FromSeconds(markerOffsetSeconds)), 
                    End = end.Subtract(TimeSpan.FromSeconds(markerOffsetSeconds)), Id = id+".end" };
            }
        }


        
        /// <summary>
        /// Sets the progress to the specified position
        /// </summary>
        /// <param name="position">The specified progress position</param>
        public void SetProgress(TimeSpan position)
        {
            this.PlaybackProgressDataRepository.SetProgress(this.Program, position);
        }

        /// <summary>
        /// Removes the progress for this program
        /// </summary>
        public void RemoveProgress()
        {
            this.PlaybackProgressDataRepository.RemoveProgress(this.Program);
        }

        /// <summary>
        /// Gets the playback progress
        /// </summary>
        public TimeSpan Progress
        {
            get
            {
                return this.PlaybackProgressDataRepository.GetProgress(this.Program);
            }
        }

        /// <summary>
        /// Sets the completed for the this program
        /// </summary>
        public void SetCompleted()
        {
            this.PlaybackProgressDataRepository.SetCompleted(this.Program);
        }

        /// <summary>
        /// Removes the progress/completed for this program
        /// </summary>
        public void RemoveCompleted()
        {
            this.PlaybackProgressDataRepository.RemoveCompleted(this.Program);
        }

        /// <summary>
        /// Gets the completed
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return this.PlaybackProgressDataRepository.GetCompleted(this.Program);
            }
        }

        /// <summary>
        /// Passes through the closed caption language the user chose in settings.
        /// </summary>
        public string ClosedCaptionManifestLanguage
        {
            get
            {
                return this.UserSettingsDataRepository.ClosedCaptionLanguage;
            }
        }

        public override NavigationItemType LegendType
        {
            get
            {
                return NavigationItemType.Player;
            }
        }

        /// <summary>
        /// A new RelayCommand is built on each read. It refreshes Player, toggles the bookmark
        /// according to the repository's current answer, then updates both the watchlist text and
        /// the Vui bar slots.
        /// </summary>
        public ICommand BookmarkCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.SetPlayer();
                    if (this.IsBookmarked)
                    {
                        this.BookmarkDataRepository.RemoveBookmark(this.Program);
                    }
                    else
                    {
                       this.BookmarkDataRepository.AddBookmark(this.Program);
                    }

                    this.UpdateWatchlistUi();
                    this.UpdateWatchlistVui();
                });
            }
        }

        public string PlayerWatchlistBtnCaption
        {
            get
            {
                if(!this.IsBookmarked) {
                    return Localization.GetByLocalizationKey("PlayerWatchlistAdd");
                } else {
                    return Localization.GetByLocalizationKey("PlayerWatchlistRemove");
                }
            }
        }

        public string PlayerWatchlistBtnStatusText
        {
            get
            {
                if (!this.IsBookmarked)
                {
                    return Localization.GetByLocalizationKey("WatchlistButtonAddToLabel");
                }
                else
                {
                    return Localization.GetByLocalizationKey("WatchlistButtonRemoveFromLabel");
                }
            }
        }

        /// <summary>
        /// Raises change notifications only; both caption properties recompute from IsBookmarked
        /// when the view reads them again.
        /// </summary>
        private void UpdateWatchlistUi()
        {
            this.RaisePropertyChanged("PlayerWatchlistBtnCaption");
            this.RaisePropertyChanged("PlayerWatchlistBtnStatusText");

        }

        /// <summary>
        /// If the player is playing, it is paused while the share flow runs, and a resume action is
        /// passed along to restart playback on the dispatcher; when not playing, no action is
        /// passed. CanExecute follows only the social-network permission, not the ad state.
        /// </summary>
        public ICommand ShareCommand
        {
            get
            {
                return new RelayCommand<EventArgs>(e =>
                    {
                        Action postAction = null;

                        if (this.Player.PlayState == MediaPluginState.Playing)
                        {
                            this.Player.Pause();

                            postAction = () => DispatcherHelper.BeginInvoke(
                                    () =>
                                    this.Player.Play());
                        }

                        this.SocialNetworkPostInvoker.PostToFacebook(this.Program, e, this.isParentalControlDisabled, postAction);

                    }, e => this.SocialNetworkPostInvoker.AllowSocialNetworkAccess());
            }
        }

        /// <summary>
        /// Ignored while playback is being prepared. The current episode is kept so a parental
        /// refusal can restore it. If there is no next episode, Program becomes null and nothing is
        /// played.
        /// </summary>
        public ICommand PlayNextVideoCommand
        {
            get
            {
                return new RelayCommand(() =>
                        {
                            if (!this.IsPreparingVideoPlaying)
                            {
                                var playingProgram = this.Program;
                                this.Program = this.NextVideo;
                                if (this.Program != null)
                                {
                                    this.CheckIfContentBlockedAndPlayVideo(playingProgram);
                                }
                            }
                        });
            }
        }

        /// <summary>
        /// Same flow as PlayNextVideoCommand, moving to the previous episode instead.
        /// </summary>
        public ICommand PlayPrevVideoCommand
        {
            get
            {
                return new RelayCommand(() =>
                    {
                        if (!this.IsPreparingVideoPlaying)
                        {
                            var playingProgram = this.Program;
                            this.Program = this.PrevVideo;
                            if (this.Program != null)
                            {
                                this.CheckIfContentBlockedAndPlayVideo(playingProgram);
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Same parental gate as OnDataSet, used when switching episodes. A refusal here puts back
        /// the episode that is still playing rather than navigating back.
        /// </summary>
        private void CheckIfContentBlockedAndPlayVideo(AlnebexEpisodeModel playingProgram = null)
        {
            if (this.IsContentBlocked(this.Program))
            {
                this.ParentalControlService.CheckPlaybackContentAccessibility(
                    this.Program,
                    canPlayContent => this.BeginInvokeAtEndOfQueue(
                        () =>
                        {
                            // The second branch needs a saved episode, so a refusal for the first
                            // episode, or one reached with no earlier episode, leaves the state
                            // unchanged.
                            if (canPlayContent && !this.IsNavigatingBack)
                            {
                                this.isParentalControlDisabled = true;
                                this.IsNextVideoBlocked = false;
                                this.PlayVideo();
                            }
                            else if (!canPlayContent && !this.IsNavigatingBack && playingProgram != null)
                            {
                                this.Program = playingProgram;
                                // Clearing this flag after putting the old episode back re-enables
                                // the prev/next buttons, because the Program setter set it to
                                // true.
                                this.IsPreparingVideoPlaying = false;
                            }
                        }));
            }
            else
            {
                this.PlayVideo();
            }
        }

        /// <summary>
        /// Wraps the caption file URL in a marker resource for the playlist item.
        /// </summary>
        private MarkerResource GetCCMarkerResource(string ccUrl)
        {
            MarkerResource markR = new MarkerResource()
            {
                Source = new Uri(ccUrl)
            };
            return markR;
        }

        /// <summary>
        /// Stops the current stream, then chains three asynchronous steps: the short media token,
        /// the SMIL request and a one-second poll until the optional media update is installed.
        /// IsNavigatingBack is checked after the token and SMIL steps and after the install check.
        /// The playlist is published only at the end, so the player sees a complete item.
        /// </summary>
        private void PlayVideo()
        {
            this.SetPlayer();
            if (this.Player != null)
            {
                this.IsLoading = true;
                this.Player.Stop();
            }

            var licenseAcquirer = new LicenseAcquirer();
            this.GetShortMediaToken(
                this.Program,
                smToken =>
                    {
                        if (this.IsNavigatingBack)
                        {
                            return;
                        }

                        // The stored URL is HTML-decoded and forced to https before it is used
                        // both for the SMIL request and as the media source.
                        var videoUrl = HttpUtility.HtmlDecode(this.Program.Video.ToString()).Replace("http://", "https://");



                        this.GetSMIL(
                            smToken,
                            videoUrl,
                            (smilData) =>
                            {
                                if (this.IsNavigatingBack)
                                {
                                    return;
                                }

                                var markerResourceList = new List<MarkerResource>();

                                if (!string.IsNullOrEmpty(smilData.DFXPClosedCaptioningURL))
                                {
                                    markerResourceList.Add(this.GetCCMarkerResource(smilData.DFXPClosedCaptioningURL.Replace("http://", "https://")));
                                }

                                // Records whether a caption track came with the SMIL data; only a
                                // non-empty DFXP URL counts.
                                this.IsCloseCaption = markerResourceList.Count > 0;

                                // Timeline markers left over from the previous episode are cleared
                                // before the new item supplies its own.
                                this.Player.MediaTransport.Markers.Clear();

                                 var playlist = new ObservableCollection<PlaylistItem>();
                                 // The media source repeats the signed URL pattern of GetSMIL but
                                 // always adds the auth parameter. StartPosition resumes from
                                 // saved progress, and null starts from the beginning.
                                 // CreateMarkers is copied into a list so its cue points are
                                 // parsed here.
                                 var playlistItem = new PlaylistItem()
                                 {
                                     DeliveryMethod = DeliveryMethods.AdaptiveStreaming,
                                     MediaSource = new Uri(videoUrl + (videoUrl.Contains('?') ? "&" : "?") + "sig=" + AlnebexVideoRequestHelper.GenerateSignSignature(videoUrl, false) + "&" + this.EncodeShortMediaToken(smToken)),
                                     MediaAssetId = this.Program.MediaAssetId,
                                     StartPosition = this.Progress != TimeSpan.Zero ? this.Progress : (TimeSpan?)null,
                                     LicenseAcquirer = licenseAcquirer,
                                     CustomMetadata = this.AdvertisingData,
                                     MarkerResources = markerResourceList,
                                     Chapters = this.CreateChapters(this.Program),
                                     TimelineMarkers = new List<TimelineMediaMarker>(this.CreateMarkers(this.Program))
                                 };

                                 // Adds the thumbnail interval and URL pattern to the metadata
                                 // when the episode carries thumbnail data, extending the ad
                                 // metadata already set.
                                 if (this.Program.VideoThumbnailData != null)
                                 {
                                     //Check CustomMetadata is available or not, otherwise initialize it once
                                     if (playlistItem.CustomMetadata == null)
                                     {
                                         playlistItem.CustomMetadata = new MetadataCollection();
                                     }

                                     playlistItem.CustomMetadata.Add(new MetadataItem() { Key = "Microsoft.SilverlightMediaFramework.Thumbnails.KeyframeIntervalSeconds", Value = this.Program.VideoThumbnailData.Frequency.ToString() });
                                     playlistItem.CustomMetadata.Add(new MetadataItem() { Key = "Microsoft.SilverlightMediaFramework.Thumbnails.UrlPattern", Value = this.Program.VideoThumbnailData.Template });
                                     playlistItem.CustomMetadata.Add(new MetadataItem() { Key = "Microsoft.SilverlightMediaFramework.Thumbnails.IsUrlPatternSequential", Value = 1 });
                                 }

                                 // Polls once per second. The timer stops itself only after the
                                 // optional media update is found, and it is then released.
                                 // IsLoading is cleared before the navigating-back test, so a page
                                 // that is leaving does not keep showing the loading state.
                                 OmuTimer = new DispatcherTimer();
                                 OmuTimer.Tick += (sender, e) =>
                                 {
                                     if (MediaCapabilities.IsOptionalMediaUpdateInstalled())
                                     {
                                         OmuTimer.Stop();
                                         OmuTimer = null;
                                         playlist.Add(playlistItem);
                                         this.IsLoading = false;
                                         if (this.IsNavigatingBack)
                                         {
                                             return;
                                         }

                                         this.PlaylistItems = playlist;



                                         // Playback is recorded in history and presence only once
                                         // the playlist has actually been handed to the player.
                                         this.BookmarkDataRepository.AddHistoryBookmark(this.Program);
                                         this.BeginInvokeAtEndOfQueue(() => { this.PresenceService.BroadcastVideoPresence(this.Program); });
                                     }
                                 };

                                 OmuTimer.Interval = new TimeSpan(0, 0, 0, 1, 0);
                                 OmuTimer.Start();
                            });
                    });
        }

        /// <summary>
        /// Content that is not behind the wall gets a null token at once. Behind the wall, a
        /// missing app token sends the viewer back and then to the associate-user page without
        /// calling the callback, which ends playback. A failed token request shows an information
        /// page with the mapped error, or the generic error page when the request itself fails.
        /// </summary>
        private void GetShortMediaToken(AlnebexEpisodeModel program, Action<string> callback)
        {
            if (program.IsBehindWall)
            {
                if (string.IsNullOrEmpty(this.AuthenticatedUserRepository.AuthenticatedUser.AppToken))
                {
                    this.MessengerInstance.Send<NavigateBackMessage>(new NavigateBackMessage());
                    this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.AssociateUserPage));
                }
                else
                {
                    this.AuthenticationService.GetShortMediaToken(
                        program.Network,
                        program.ContentRating,
                        program.ContentRatingType,
                        false,
                        (appToken, authResult) =>
                        {
                            if (!string.IsNullOrEmpty(appToken))
                            {
                                callback(appToken);
                            }
                            else
                            {
                                var info = new InformationPageData()
                                {
                                    PageTitle = Localization.GetByLocalizationKey("UserNotAuthorized"),
                                    InformationText = ParseShortMediaTokenErrorMsg(authResult)
                                };


                                // Sent through the dispatcher because the authentication callback
                                // may arrive off the UI thread.
                                Deployment.Current.Dispatcher.BeginInvoke(
                                    () => Messenger.Default.Send(
                                        new NavigateBackThenToMessage(
                                            Pages.InformationPage,
                                            info,
                                            1
                                        )
                                    )
                                );
                            }
                        },
                        () => this.GotoErrorPage());
                }
            }
            else
            {
                callback(null);
            }
        }

        /// <summary>
        /// Starts from the ErrorDetail property, or "Default Error" when it is absent or empty. It
        /// then replaces that text with the entry in the error mapping table of the MVPD that
        /// matches authResult.MvpdId, if one exists. The localized fallback is reached only when a
        /// mapping gives an empty value.
        /// </summary>
        private string ParseShortMediaTokenErrorMsg(AuthorizationResults authResult)
        {
            string errorMsg = null;
            if (authResult.Properties.ContainsKey("ErrorDetail"))
            {
                errorMsg = (string)authResult.Properties["ErrorDetail"];
            }

            if (string.IsNullOrEmpty(errorMsg)) errorMsg = "Default Error";

            if (ServerSettings.MvpdDataList.ContainsKey(authResult.MvpdId))
            {
                MvpdData mvpdData = ServerSettings.MvpdDataList[authResult.MvpdId] as MvpdData;
                if (null != errorMsg && null != mvpdData && mvpdData.AdobePassErrorMappings.ContainsKey(errorMsg))
                {
                    errorMsg = mvpdData.AdobePassErrorMappings[errorMsg];
                }
            }

            if (string.IsNullOrEmpty(errorMsg))
                errorMsg = Localization.GetByLocalizationKey("AccountNotAuthorized1");

            return errorMsg;
        }

        /// <summary>
        /// Hands the content-complete page the same current-episode-plus-list shape that OnDataSet
        /// accepts, with one step back first.
        /// </summary>
        public void GoToContentCompleteView()
        {
            var data = new AlnebexMediaContentCollectionModel
            {
                CurrentMediaContentModel = this.Program,
                MediaContentModels = this._allEpisodesModels
            };

            this.MessengerInstance.Send(
                new NavigateBackThenToMessage(
                    Pages.ContentCompletePage,
                    data,
                    1));
        }

        /// <summary>
        /// Refreshes the cached Player from the visual tree. It returns null if no SMFPlayer named
        /// "Player" is present.
        /// </summary>
        private void SetPlayer()
        {
            this.Player = this.RootElement.FindName("Player") as SMFPlayer;
        }

        /// <summary>
        /// Season and episode parts are left out when their numbers are zero or negative. Example:
        /// season 2, episode 5 gives the localized SeasonNo text, a space, the localized EpisodeNo
        /// text, a space and the duration in parentheses.
        /// </summary>
        public string SeasonEpisodeLength
        {
            get
            {
                var sb = new StringBuilder();

                int seasonNumber = this.Program.SeasonNumber;
                if (seasonNumber > 0)
                {
                    sb.Append(Localization.Format("SeasonNo", seasonNumber));
                    sb.Append(' ');
                }

                int episodeNumber = this.Program.Number;
                if (episodeNumber > 0)
                {
                    sb.Append(Localization.Format("EpisodeNo", episodeNumber));
                    sb.Append(' ');
                }

                sb.Append('(');
                sb.Append(AlnebexMediaHelper.DurationToString(this.Program.Duration));
                sb.Append(')');

                return sb.ToString();
            }
        }

        /// <summary>
        /// These four properties are computed from Program, so they must be notified whenever the
        /// episode changes.
        /// </summary>
        private void FireVideoInfoChangedEvent()
        {
            this.RaisePropertyChanged("AirDate");
            this.RaisePropertyChanged("ContentRating");
            this.RaisePropertyChanged("ExpirationDate");
            this.RaisePropertyChanged("SeasonEpisodeLength");
        }

        /// <summary>
        /// DateTime.MinValue marks an unknown air date and gives an empty string. The "/" in the
        /// format becomes the current culture's date separator.
        /// </summary>
        public string AirDate
        {
            get
            {
                var airDate = string.Empty;
                if (!this.Program.AirDate.Equals(DateTime.MinValue))
                {
                    airDate = Localization.Format(
                        "DateAired",
                        this.Program.AirDate.ToString("MM/dd/yyyy"));
                }

                return airDate;
            }
        }

        public string ContentRating
        {
            get
            {
                return Localization.Format("ContentRating", this.Program.ContentRating.ToUpper());
            }
        }

        /// <summary>
        /// Uses the same DateTime.MinValue rule as AirDate: an unset expiry gives an empty string.
        /// </summary>
        public string ExpirationDate
        {
            get
            {
                var expirationDate = string.Empty;
                if (!this.Program.ExpirationDate.Equals(DateTime.MinValue))
                {
                    expirationDate = Localization.Format(
                        "AvailableUntil",
                       this.Program.ExpirationDate.ToString("MM/dd/yyyy"));
                }

                return expirationDate;
            }
        }

        /// <summary>
        /// Fills the ad request template from server settings. The network ID fills both nw and
        /// ssnw. [PROGRAM_ID] is replaced only when the episode has an Id, and [DURATION] becomes
        /// the duration rounded to whole seconds. One midroll slot is added per cue point, numbered
        /// from 1; for example, cue points at 10 and 20 minutes add cpsq=1 with tpos=600 and cpsq=2
        /// with tpos=1200.
        /// </summary>
        private string GetFreeWheelUri(AlnebexEpisodeModel program)
        {
            var uri = string.Format("{0}?nw={1}&prof={2}&ssnw={1}&asnw={3}&csid={4}&caid=[PROGRAM_ID]&vprn=[RANDOM]&resp=vast2ma&flag={5}&metr=1031&vdur=[DURATION];;",
                ServerSettings.fwAdProviderServerURL, ServerSettings.fwAdProviderNetworkID, ServerSettings.fwAdProviderProfile,
                ServerSettings.fwAdProviderASNetworkID, ServerSettings.fwAdCSID, ServerSettings.fwAdProviderFlag);

            const string cuePointFormat = "ptgt=a&slau=midroll&cpsq={0}&tpos={1};";

            if (!string.IsNullOrEmpty(program.Id))
            {
                uri = uri.Replace("[PROGRAM_ID]", program.Id);
            }

            uri = uri.Replace("[DURATION]", Convert.ToInt32(program.Duration.TotalSeconds).ToString());

            var dt = DateTime.UtcNow;
            // Joins the unpadded UTC month, day, year, hour and minute, so the value changes once
            // a minute; for example, month 3 and day 5 give "35", not "0305".
            var vprn = dt.Month.ToString() + dt.Day.ToString() + dt.Year.ToString() +
                dt.Hour.ToString() + dt.Minute.ToString();

            uri = uri.Replace("[RANDOM]", vprn);

            var cuePoints = this.GetCuePoints(program);
            if (cuePoints.Count > 0)
            {
                var currentCuePointId = 0;
                foreach (var cuePoint in cuePoints)
                {
                    ++currentCuePointId;
                    uri += string.Format(cuePointFormat, currentCuePointId, cuePoint.TotalSeconds);

                }
            }

            return uri;
        }


        /// <summary>
        /// Shows the error page with the localized server-error title and message.
        /// </summary>
        private void GotoErrorPage()
        {
            this.GotoErrorPage(null, null);
        }

        private void GotoErrorPage(String errorMessage, String errorTitle)
        {
            // Called from the caption and token responses, which run off the UI thread.
            Deployment.Current.Dispatcher.BeginInvoke(() => Messenger.Default.Send<NavigateToErrorMessage>(new NavigateToErrorMessage(
                    new ErrorData()
                    {
                        Title = String.IsNullOrEmpty(errorTitle) ? Localization.GetByLocalizationKey("ErrorPromptServerErrorTitle") : errorTitle,
                        Message = String.IsNullOrEmpty(errorMessage) ? Localization.GetByLocalizationKey("ErrorPromptServerErrorMessage") : errorMessage,
                        ErrorOptionsProvided = ErrorOptions.RetryOrExitApplication,
                        ActionOnRetry = () =>
                        {
                            // Retry goes back two pages.
                            Messenger.Default.Send<NavigateBackMessage>(new NavigateBackMessage() { Steps = 2 });
                        }
                    })));
        }



        /// <summary>
        /// The Track methods below each send one analytics message carrying the current Program and
        /// the given chapter or ad pod id; the Episode variants send only for long-form content.
        /// </summary>
        public void TrackVideoStart(string videoChapter)
        {
            Messenger.Default.Send<AnalyticsVideoStartedMessage>(
                    new AnalyticsVideoStartedMessage()
                    {
                        Episode = Program,
                        ChapterId = videoChapter
                    });
        }

        public void TrackVideoCompleted(string videoChapter)
        {
            Messenger.Default.Send<AnalyticsVideoCompletedMessage>(
                    new AnalyticsVideoCompletedMessage()
                    {
                        Episode = Program,
                        ChapterId = videoChapter
                    });
        }

        public void TrackVideoView(string videoChapter)
        {
            Messenger.Default.Send<AnalyticsVideoViewMessage>(
                    new AnalyticsVideoViewMessage()
                    {
                        Episode = Program,
                        ChapterId = videoChapter
                    });
        }

        public void TrackAdStart(string adPodChapter)
        {
            Messenger.Default.Send<AnalyticsAdStartedMessage>(
                    new AnalyticsAdStartedMessage()
                    {
                        Episode = Program,
                        ChapterId = adPodChapter
                    });
        }

        public void TrackAdCompleted(string adPodChapter)
        {
            Messenger.Default.Send<AnalyticsAdCompletedMessage>(
                    new AnalyticsAdCompletedMessage()
                    {
                        Episode = Program,
                        ChapterId = adPodChapter
                    });
        }

        public void TrackEpisodeStart(string videoChapter)
        {
            if (this.Program.IsLongForm)
            {
                Messenger.Default.Send<AnalyticsEpisodeStartedMessage>(
                        new AnalyticsEpisodeStartedMessage()
                        {
                            Episode = Program,
                            ChapterId = videoChapter
                        });
            }
        }

        /// <summary>
        /// With n cue points, CreateChapters makes n chapters and CreateMarkers names its last
        /// segment "Chapter n+1", so this id matches that final segment when the player holds the
        /// chapters built here.
        /// </summary>
        public void TrackEpisodeCompleted()
        {
            if (this.Program.IsLongForm)
            {
                Messenger.Default.Send<AnalyticsEpisodeCompletedMessage>(
                        new AnalyticsEpisodeCompletedMessage()
                        {
                            Episode = Program,
                            ChapterId = String.Format("Chapter {0}", Player.Chapters.Count + 1)
                        });
            }
        }

       

        /// <summary>
        /// The list order sets the slot indices: 0 program info, 1 share, 2 add to favorites, 3
        /// remove from favorites. Everything is cleared and registered again for each episode. Slot
        /// 0 is always shown, and the share and watchlist methods decide which of slots 1 to 3
        /// appear.
        /// </summary>
        private void RegisterCustomVui()
        {
            var listCustomVui = new List<KeyValuePair<string, ICommand>>();
            var progInfoKv = new KeyValuePair<string, ICommand>(Localization.GetByLocalizationKey(ECustomVuiCmds.ProgramInfo.ToString()), this.InfoOverlayCommand);
            var bcastKv = new KeyValuePair<string, ICommand>(Localization.GetByLocalizationKey(ECustomVuiCmds.Broadcast.ToString()), this.ShareCommand);
            var vuiAddFavKv = new KeyValuePair<string, ICommand>(Localization.GetByLocalizationKey(ECustomVuiCmds.VuiAddFavorite.ToString()), this.BookmarkCommand);
            var vuiRemoveFavKv = new KeyValuePair<string, ICommand>(Localization.GetByLocalizationKey(ECustomVuiCmds.VuiRemoveFavorite.ToString()), this.BookmarkCommand);
            listCustomVui.Add(progInfoKv);
            listCustomVui.Add(bcastKv);
            listCustomVui.Add(vuiAddFavKv);
            listCustomVui.Add(vuiRemoveFavKv);

            this.VuiViewService.RemoveAllCustomVuiCommands();
            this.VuiViewService.AddAllCustomVuiCommands(listCustomVui);

            this.VuiViewService.AddCustomVuiBarCommandAt(0, false);
            this.UpdateShareVui();
            this.UpdateWatchlistVui();
        }

        /// <summary>
        /// Hides the slot that no longer applies and shows the other: when bookmarked, slot 2 (add)
        /// goes and slot 3 (remove) appears, and the reverse otherwise. The finally block adds the
        /// slot even if the removal throws.
        /// </summary>
        private void UpdateWatchlistVui()
        {
            try
            {
                this.VuiViewService.RemoveCustomVuiBarCommandAt(this.IsBookmarked ? 2 : 3);
            }
            finally
            {
                this.VuiViewService.AddCustomVuiBarCommandAt(this.IsBookmarked ? 3 : 2, false);
            }
        }

        /// <summary>
        /// Always removes slot 1 and adds it back only while sharing is allowed, so entering an ad
        /// hides it and leaving an ad restores it.
        /// </summary>
        private void UpdateShareVui()
        {
            try
            {
                this.VuiViewService.RemoveCustomVuiBarCommandAt(1);
            }
            finally
            {
                if (IsShareEnabled)
                {
                    this.VuiViewService.AddCustomVuiBarCommandAt(1, false);
                }
            }
        }

        /// <summary>
        /// Holds the most recent optional-media-update poll; each PlayVideo call replaces it with a
        /// new timer.
        /// </summary>
        private DispatcherTimer OmuTimer;

        /// <summary>
        /// Toggles the player's transport overlay: it hides the overlay when shown and shows it
        /// otherwise.
        /// </summary>
        private ICommand InfoOverlayCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                        {
                            if (this.Player.MediaTransport.IsOverlayVisible)
                            {
                                this.Player.MediaTransport.HideOverlay();
                            }
                            else
                            {
                                this.Player.MediaTransport.ShowOverlay(true);
                            }
                        }
                    );
            }
        }



        /// <summary>
        /// Filled from the data set in OnDataSet and used both for finding the previous and next
        /// episodes and for the content-complete page.
        /// </summary>
        private List<MediaContentModel> _allEpisodesModels = null;

        /// <summary>
        /// Set once the viewer passes a parental check. From then on IsContentBlocked returns false
        /// for every episode, and the value is passed along when sharing.
        /// </summary>
        private bool isParentalControlDisabled;
    }      

}
