using System;
using System.Collections.Generic;
using System.Linq;
using SeldaRel;
using ZalsaTia.Models.Bookmark;
using ZalsaTia.Models.Show;
using ZalsaTia.Models.Topic;
using ZalsaTia.Models.User;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Messages;
using ZalsaTia.Services.Models.User;
using ZalsaTia.Services.Interfaces;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Media;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
using Settings = Microsoft.Xbox.Samples.Video.Settings;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Keeps every signed-in player's preferences and tracks which one owns the app. All per-user
    /// reads and writes for bookmarks, progress, search history and settings go through the app
    /// owner's model. The owner model is found again in UserModels by xuid on each access.
    /// </summary>
    public abstract class AlnebexUserDataRepositoryService : IAppServiceEarlyStart, IAppService, IUserSettingsDataRepository, IAlnebexBookmarkDataRepository, IAlnebexPlaybackProgressRepository, IPlaybackProgressDataRepository, IAlnebexSearchHistoryDataRepository, IUserModelDataRepository
    {
        private readonly XuidToAlnebexUserModelMap userModels = new XuidToAlnebexUserModelMap();

        #region IAppServiceEarlyStart Members

        /// <summary>
        /// Called by the ServiceResolver at a completion of the ServiceEarlyStart infuse() function
        /// </summary>
        public void StartService()
        {
            // Listen to xbox live authentication messages
            Messenger.Default.Register<XboxLiveUserSignedOutMessage>(this, OnXboxLiveUserSignedOut);
            // Both handlers are removed in StopService with the same pairs.
            Messenger.Default.Register<UserAuthenticatedMessage>(this, OnAlnebexUserAuthenticated);

            // Go through signed in users and add ones who are signed in to live
            if (SignedInGamersProvider == null)
            {
                // The provider may already be injected. It is resolved here only when it was not.
                SignedInGamersProvider = IoC.Get<ISignedInGamersProvider>();
            }

            var signedInGamers = SignedInGamersProvider.SignedInGamers;
            if (signedInGamers != null)
            {
                foreach (var gamer in signedInGamers)
                {
                    // Only Live-signed-in gamers get a model at start. Others are added once they
                    // authenticate.
                    if (gamer.IsSignedInToLive)
                    {
                        AddUserToUsersCollection(gamer.Xuid, gamer.Gamertag);
                    }
                }
            }
            
            // If the number of signed in users IsGreaterThan 0 then set the application owning user
            // Otherwise this will be set in OnAlnebexUserAuthenticated when a gamer becomes signed in
            if (UserModels.Count > 0)
            {
                // The owner is looked up by xuid. If no matching model was added, the owner stays
                // null.
                long xuid = SignedInGamersProvider.ApplicationOwnerUser.Xuid;
                ApplicationOwnerUserModel = FindAlnebexUserFromXuid(xuid);
            }
        }

        #endregion

        #region User User Model Add/Remove/Setting ApplicationOwnerUser

        private void AddSignedInGamerToUserCollection(string gamerTag, long xuid)
        {
            var signedInGamer = SignedInGamersProvider.GetSignedInGamer(gamerTag);
            if (signedInGamer != null && signedInGamer.IsSignedInToLive)
            {
                AddUserToUsersCollection(xuid, gamerTag);

                // Fills in a xuid the provider did not yet have, so later xuid lookups match.
                if (signedInGamer.Xuid == 0)
                {
                    signedInGamer.Xuid = xuid;
                }

                var appOwner = this.SignedInGamersProvider.ApplicationOwnerUser;
                if (appOwner != null && appOwner.Gamertag == gamerTag && appOwner.Xuid == 0)
                {
                    // Same for the app owner entry when it is known only by gamertag.
                    appOwner.Xuid = xuid;
                }

                if (UserModels.Count > 0 && appOwner == null)
                {
                    ApplicationOwnerUserModel = FindAlnebexUserFromXuid(xuid);
                }
            }
        }

        protected void OnAlnebexUserAuthenticated(UserAuthenticatedMessage obj)
        {
            this.LoadUserModel(new AuthenticatedUserProperties {
                                    AppToken = obj.AppToken,
                                    GamerTag = obj.GamerTag,
                                    PlayerIndex = obj.PlayerIndex,
                                    Properties = obj.Properties, 
                                    XboxLiveId = obj.XboxLiveId
                                },
                               CreateNewAlnebexUserModel(),
                               userModel =>
            {
                // The loaded model replaces the blank one StartService made for the same xuid.
                this.UserModels.RemoveAll(model => model.Xuid == userModel.Xuid);
                this.UserModels.Add(userModel);

                // An owner already chosen is kept when another user authenticates.
                if (this.SignedInGamersProvider.ApplicationOwnerUser.Xuid == userModel.Xuid)
                {
                    this.ApplicationOwnerUserModel = userModel;
                }                
                
                // The event carries the gamer who just authenticated, not necessarily the owner.
                InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs { Gamer = this.SignedInGamersProvider.GetSignedInGamer(obj.GamerTag) });
            });
        }

        private void AddUserToUsersCollection(long xuid, string gamerTag)
        {
           var existingUserForXuid = FindAlnebexUserFromXuid(xuid);

            // Does nothing when a model with this xuid already exists, so repeated calls add no
            // duplicates.
            if (existingUserForXuid == null)
            {
                // Check to see if we have already added a user with the matching gamertag
                // This will be the case where the user has never logged into the website, so we not yet know the users xuid.  Once the
                // user is authenticticated we will receive the datafeed user information.
                // Conversly this will also be the case when a user is logging in from the main app's first login.  In this case the user does
                // have their xuid but we will only have that information right when we log in, we don't have it when we capture the gamertag
                // in the searchbox.  
                // So this will be treated same as new user and when we get the datafeed user we will be able to match the gamertags.
                var alnebexUserModelFromGamerTag = FindAlnebexUserFromGamerTag(gamerTag);
                if (alnebexUserModelFromGamerTag != null)
                {
                    // A model first added by gamertag with another xuid is reused and given the
                    // real xuid, instead of adding a second model for the same gamertag.
                    if (alnebexUserModelFromGamerTag.Xuid != xuid)
                    {
                        // - We may have added this user when entering a gamertag anonymously.
                        // - We may have never logged in but added a new user. In this case the user model may already
                        //   be in a good state with its ApplicationOwnerUserModel being set.
                        // - This will be the case where the user has never logged into the website, so we not yet know the users xuid.  Once the
                        //   user is authenticticated we will receive the datafeed user information.
                        // - Conversly this will also be the case when a user is logging in from the main apps first login.  In this case we will only
                        //   have that information right when we log in, we don't have it when we capture the gamertag
                        //   in the searchbox.
                        // So this will be treated same as new user and when we get the datafeed user we will be able to match the gamertags.
                        // We will update the xuid and add to the existing user
                        alnebexUserModelFromGamerTag.Xuid = xuid;
                    }
                }
                else
                {
                    this.AddNewUserModel(xuid, gamerTag);
                }

                // The owner is only assigned here when an existing model was matched by gamertag.
                // A brand-new model leaves the owner unchanged.
                if (ApplicationOwnerUserModel == null && alnebexUserModelFromGamerTag != null)
                {
                    ApplicationOwnerUserModel = alnebexUserModelFromGamerTag;
                }
            }
        }

        protected virtual void AddNewUserModel(long xuid, string gamerTag)
        {
            var alnebexUserModel = new AlnebexUserModel { Xuid = xuid, GamerTag = gamerTag };
            UserModels.Add(alnebexUserModel);
        }

        private void OnXboxLiveUserSignedOut(XboxLiveUserSignedOutMessage msg)
        {
            AlnebexUserModel alnebexUserModel = null;
            if (msg != null)
            {
                alnebexUserModel = FindAlnebexUserFromGamerTag(msg.GamerTag);
            }

            if (alnebexUserModel == null)
            {
                return;
            }

            var xuid = alnebexUserModel.Xuid;

            // Store outgoing users data before removing them
            this.PersistUserDataToService(xuid);

            UserModels.Remove(alnebexUserModel);

            // Only the departing owner triggers a new owner choice. Other users leaving keep the
            // current owner, or none.
            if (ApplicationOwnerUserModel != null && ApplicationOwnerUserModel.Xuid == xuid)
            {
                HandleAppOwnerChange();
            }
        }

        /// <summary>
        /// Called when the app owner changes, typically from an app owner user signing out of xbox live.
        /// </summary>
        public void HandleAppOwnerChange()
        {
            if (UserModels.Count > 0)
            {
                var previousAppOwner = SignedInGamersProvider.ApplicationOwnerUser;
                var newOwnerUser = FindAlnebexUserFromGamerTag(previousAppOwner.Gamertag);

                // Falls back to the first remaining user so the owner model is never null while
                // users exist.
                if (newOwnerUser == null)
                {
                    // We might be in a situation where the owner user has never logged in
                    // we will make the first user otherwise the app will crash.
                    newOwnerUser = UserModels.ElementAt(0);
                }

                ApplicationOwnerUserModel = newOwnerUser;
            }
            else
            {
                // With no users left, the owner becomes null. CurrentUser then returns null too.
                ApplicationOwnerUserModel = null;
            }
        }

        protected virtual void PersistUserDataToService(long xuid)
        {
            if (AuthenticatedUserRepository.AuthenticatedUserXuids().Contains(xuid))
            {
                var authenticatedUser = AuthenticatedUserRepository.GetAuthenticatedUserByXuid(xuid);
                var alnebexUserModel = FindAlnebexUserFromXuid(xuid);
                var appOwner = SignedInGamersProvider.ApplicationOwnerUser;
                
                // Data is saved only for an authenticated user while the app owner is signed in to
                // Live. Otherwise the change stays in memory only.
                if (authenticatedUser != null && alnebexUserModel != null && appOwner != null && appOwner.IsSignedInToLive)
                {
                    SaveUserModel(alnebexUserModel);
                }
            }
        }

        public void StopService()
        {
            Messenger.Default.Unregister<XboxLiveUserSignedOutMessage>(this, OnXboxLiveUserSignedOut);
            Messenger.Default.Unregister<UserAuthenticatedMessage>(this, OnAlnebexUserAuthenticated);
        }

        public void OnUserRetrieved(string resultString, object resultObject)
        {
            var alnebexUserModel = resultObject as AlnebexUserModel;
            if (alnebexUserModel != null && alnebexUserModel.Xuid != 0)
            {
                AlnebexUserModel userFromXuid = FindAlnebexUserFromXuid(alnebexUserModel.Xuid);
                if (userFromXuid != null)
                {
                    // The loaded model takes the gamertag already held locally before being
                    // merged, so the merge keeps the local gamertag.
                    alnebexUserModel.GamerTag = userFromXuid.GamerTag;
                    userFromXuid.UpdateFrom(alnebexUserModel);

                    if (SignedInGamersProvider.ApplicationOwnerUser != null &&
                        SignedInGamersProvider.ApplicationOwnerUser.Gamertag == alnebexUserModel.GamerTag)
                    {
                        this.ApplicationOwnerUserModel = userFromXuid;
                    }
                }
            }

            // Raised whether or not a matching local model was found, so listeners are told in
            // every case.
            this.InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs { Gamer = SignedInGamersProvider.ApplicationOwnerUser });
        }

        public void OnUserRetrievedFailed(Exception ex)
        {
            // Also raised on failure, so listeners waiting for settings are not left waiting.
            this.InvokeUserSettingsAvailable(new UserSettingsAvailableEventArgs { Gamer = SignedInGamersProvider.ApplicationOwnerUser });
        }
        #endregion

        #region Settings

        public string ClosedCaptionLanguage
        {
            get
            {
                string closedCaptionLanguage = null;
                // In the US build, the caption language comes from the console's timed-text
                // settings, not from the user model.
                if (Settings.IsUSApplicationForClosedCaptions)
                {
                    var timedTextSettings = MediaCapabilities.GetTimedTextSettings();
                    if (!timedTextSettings.UseDefaults)
                    {
                        // TryGetValue leaves the language null when the preferred language has no
                        // entry. The default below then applies.
                        Settings.TimedTextSettingsPreferedLanguagesLookup.TryGetValue(timedTextSettings.PreferredLanguage, out closedCaptionLanguage);
                    }
                }
                else
                {
                    closedCaptionLanguage = ApplicationOwnerUserModel.ClosedCaptionLanguage;
                }

                // An empty or missing language always falls back to the configured default.
                if (string.IsNullOrEmpty(closedCaptionLanguage))
                {
                    closedCaptionLanguage = Settings.DefaultClosedCaptionLanguage;
                }

                return closedCaptionLanguage;
            }

            set
            {
                // The setter has no effect in the US build, because the getter reads the console
                // setting there.
                if (Settings.IsUSApplicationForClosedCaptions == false)
                {
                    ApplicationOwnerUserModel.ClosedCaptionLanguage = value;
                    PersistUserDataToService(ApplicationOwnerUserModel.Xuid);
                }
            }
        }

        public bool SendUsageData
        {
            get
            {
                return ApplicationOwnerUserModel.SendUsageData;
            }
            set
            {
                ApplicationOwnerUserModel.SendUsageData = value;
                PersistUserDataToService(ApplicationOwnerUserModel.Xuid);
            }
        }

        public bool PromptedUserForUsageData
        {
            get
            {
                return ApplicationOwnerUserModel.PromptedUserForUsageData;
            }
            set
            {
                ApplicationOwnerUserModel.PromptedUserForUsageData = value;
                PersistUserDataToService(ApplicationOwnerUserModel.Xuid);
            }
        }

        public bool GetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            var userModel = FindAlnebexUserFromGamerTag(gamerTag);
            // Unknown gamertags read as not notified.
            return userModel != null && userModel.NotifiedPresenceSharing;
        }

        public void SetNotifiedPresenceSharingForGamer(string gamerTag)
        {
            var userModel = FindAlnebexUserFromGamerTag(gamerTag);
            if (userModel != null)
            {
                userModel.NotifiedPresenceSharing = true;
                // The flag is only ever set to true here, never cleared.
                PersistUserDataToService(userModel.Xuid);
            }
        }

        #endregion

        #region UserSettingsAvailable

        public event EventHandler<UserSettingsAvailableEventArgs> UserSettingsAvailable;

        /// <summary>
        /// Raises the UserSettingsAvailable event.
        /// </summary>
        /// <param name="e">Event information to send to registered event handlers.</param>
        private void InvokeUserSettingsAvailable(UserSettingsAvailableEventArgs e)
        {
            var handler = this.UserSettingsAvailable;
            if (handler != null)
            {
                handler(this, e);
            }
        }

        #endregion

        public XuidToAlnebexUserModelMap UserModels
        {
            get
            {
                return this.userModels;
            }
        }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Linear search that returns the first match. A gamertag held by two models resolves to
        /// the earlier one.
        /// </summary>
        protected AlnebexUserModel FindAlnebexUserFromGamerTag(string gamerTag)
        {
            foreach (AlnebexUserModel userModel in this.UserModels)
            {
                if (userModel.GamerTag == gamerTag)
                {
                    return userModel;
                }
            }

            return null;
        }

        /// <summary>
        /// Linear search by xuid. Models that still have xuid 0 all match a lookup for 0.
        /// </summary>
        protected AlnebexUserModel FindAlnebexUserFromXuid(long xuid)
        {
            foreach (AlnebexUserModel userModel in this.UserModels)
            {
                if (userModel.Xuid == xuid)
                {
                    return userModel;
                }
            }

            return null;
        }

        protected abstract AlnebexUserModelService UserModelService { get; }

        protected abstract AlnebexUserModel CreateNewAlnebexUserModel();

        private Dictionary<string, AlnebexProgressModel> playbackProgressById = new Dictionary<string, AlnebexProgressModel>();

        protected virtual void LoadUserModel(AuthenticatedUserProperties userProperties, AlnebexUserModel defaultUserModel, Action<AlnebexUserModel> onModelLoaded)
        {
            Action<AlnebexUserModel> genericOnModelLoaded = (loadedUserModel) =>
                                          {
                                              // We need to dispatch this call ourselves, since the modelUserLoader assumes that this will happen
                                              DispatcherHelper.BeginInvoke(onModelLoaded, loadedUserModel);
                                          };

            var gamer = SignedInGamersProvider.GetSignedInGamer(userProperties.GamerTag);
            UserModelService.LoadUserModel(gamer, defaultUserModel, genericOnModelLoaded);
        }

        protected virtual void SaveUserModel(AlnebexUserModel userModel)
        {
            var gamer = SignedInGamersProvider.GetSignedInGamer(userModel.GamerTag);
            // The save is started with no completion callback, so its result is not observed here.
            UserModelService.SaveUserModel(gamer, userModel, null);
        }

        #region IUserModelDataRepository Members

        public AlnebexUserModel ApplicationOwnerUserModel
        {
            get
            {
                return applicationOwnerUserModel;
            }
            set
            {
                // Setting a non-null owner announces UserModelLoadedMessage. Null is stored
                // without a message.
                applicationOwnerUserModel = value;
                if (applicationOwnerUserModel != null)
                {
                    Messenger.Default.Send(new UserModelLoadedMessage());
                }

                // The bookmark lookup is rebuilt on every owner change. When the owner is set to
                // null, it becomes empty rather than keeping the previous owner's bookmarks.
                InitBookmarkDictionary();

                // A search history request that waited for a user is answered now.
                var waitingRequest = searchHistoryRequestWaitingForLoggedInUser;
                if (applicationOwnerUserModel != null && waitingRequest != null)
                {
                    searchHistoryRequestWaitingForLoggedInUser = null;
                    GetSearchHistory(waitingRequest);
                }
            }
        }

        #endregion

        private AlnebexUserModel applicationOwnerUserModel;

        #region Bookmark

        protected Dictionary<string, string> _bookmarkDictionary = new Dictionary<string, string>();

        public void InitBookmarkDictionary()
        {
            if (CurrentUser != null)
            {
                // ToDictionary throws if two stored bookmarks share a ContentId.
                _bookmarkDictionary = CurrentUser.ProgramBookmarks.ToDictionary(d => d.ContentId, d => d.ContentId);
            }
            else
            {
                _bookmarkDictionary = new Dictionary<string, string>();
            }
        }

        public void AddBookmark(Microsoft.Xbox.Samples.Video.Models.MediaContentModel contentModel)
        {
            // Without a current user there is no list to add the bookmark to.
            if (IsBookmarked(contentModel) || CurrentUser == null)
                return;

            var bookmark = MediaContentModelToAlnebexBookmarkModel(contentModel);
            // Dictionary.Add would throw on a duplicate key. The IsBookmarked check above prevents
            // that.
            this._bookmarkDictionary.Add(bookmark.ContentId, bookmark.ContentId);

            var userModel = CurrentUser;
            // Newest bookmark goes first.
            userModel.ProgramBookmarks.Insert(0, bookmark);
            this.SaveUserModel(userModel);
        }

        public void AddHistoryBookmark(Microsoft.Xbox.Samples.Video.Models.MediaContentModel contentModel)
        {
            var userModel = CurrentUser;
            
            // Check if history bookmark is already here
            var history = userModel.HistoryBookmarks;
            // SingleOrDefault throws if the history holds more than one entry with this id.
            var match = history.Where(b => b.ContentId == contentModel.Id).SingleOrDefault();
            if (match != null)
                return;

            // Convert model because MediaContentModelToAlnebexBookmarkModel() does the work for us then add history to user model
            var bookmark = MediaContentModelToAlnebexBookmarkModel(contentModel);
            userModel.HistoryBookmarks.Insert(0, bookmark);
            
            // Lets make sure our list does not come out of bounds
            while (userModel.HistoryBookmarks.Count > 20)
            {
                // One at a time
                userModel.HistoryBookmarks.RemoveAt(20);
            }

            this.SaveUserModel(userModel);
        }

        private AlnebexBookmarkModel MediaContentModelToAlnebexBookmarkModel(Microsoft.Xbox.Samples.Video.Models.MediaContentModel contentModel)
        {
            var showModel = contentModel as AlnebexShowModel;
            var topicVideoModel = contentModel as AlnebexTopicVideoModel;
            var videoModel = contentModel as AlnebexVideoModel;
            AlnebexBookmarkModel bookmark = null;
            if (showModel != null)
            {
                bookmark = new AlnebexBookmarkModel()
                {
                    MediaType = VideoType.Show,
                    Id = showModel.Id,
                    ContentId = showModel.Id,
                    Title = showModel.Title,
                    TitleId = showModel.Id,
                    Thumbnail = showModel.Thumbnail
                };
            }
            else if (topicVideoModel != null)
            {
                bookmark = new AlnebexBookmarkModel()
                {
                    MediaType = VideoType.TopicVideo,
                    Id = topicVideoModel.Id,
                    ContentId = topicVideoModel.Id,
                    Title = topicVideoModel.Title,
                    TitleId = topicVideoModel.TitleId,
                    ShowName = topicVideoModel.SeriesName,
                    Thumbnail = topicVideoModel.Thumbnail,
                    ContentRatingType = topicVideoModel.ContentRatingType,
                    ParentalRatingSystem = topicVideoModel.ParentalRatingSystem,
                    ParentalRating = topicVideoModel.ParentalRating,
                };
            }
            else if (videoModel != null)
            {
                bookmark = new AlnebexBookmarkModel()
                {
                    MediaType = videoModel.VideoType,
                    Id = videoModel.Id,
                    ContentId = videoModel.Id,
                    Title = videoModel.Title,
                    TitleId = videoModel.PlatformId,
                    ShowName = videoModel.SeriesName,
                    Thumbnail = videoModel.Thumbnail,
                    ContentRatingType = videoModel.ContentRatingType,
                    ParentalRatingSystem = videoModel.ParentalRatingSystem,
                    ParentalRating = videoModel.ParentalRating
                };
            }
            else
            {
                throw new InvalidOperationException();
            }
            return bookmark;
        }

        public void RemoveBookmark(Microsoft.Xbox.Samples.Video.Models.MediaContentModel contentModel)
        {
            if (!IsBookmarked(contentModel)) return;

            var userModel = CurrentUser;

            // The lookup entry is removed even when no matching bookmark is found in the list.
            this._bookmarkDictionary.Remove(contentModel.Id);

            var bookmarks = userModel.ProgramBookmarks;
            // Same rule as history: more than one bookmark with this id throws here.
            var match = bookmarks.Where(b => b.ContentId == contentModel.Id).SingleOrDefault();
            if (match != null)
            {
                bookmarks.Remove(match);
                this.SaveUserModel(userModel);
            }

        }

        public void RemoveHistoryBookmark(Microsoft.Xbox.Samples.Video.Models.MediaContentModel contentModel)
        {
            var userModel = CurrentUser;
            var history = userModel.HistoryBookmarks;
            var match = history.Where(b => b.ContentId == contentModel.Id).SingleOrDefault();

            if (match != null)
            {
                history.Remove(match);
                this.SaveUserModel(userModel);
            }
            
        }

        public void ClearHistoryBookmark()
        {
            // Get current user preferences then clear our History list
            var userModel = CurrentUser;
            userModel.HistoryBookmarks.Clear();
            this.SaveUserModel(userModel);
        }
        
        public void GetBookmarkedContentForAppOwner(Action<List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>> bookmarkAction)
        {
            var userModel = CurrentUser;
            // Without a current user, the callback still runs, with an empty list.
            if (userModel != null)
            {
                bookmarkAction(userModel.ProgramBookmarks.Cast<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>().ToList());
            }
            else
            {
                bookmarkAction(new List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>());
            }
        }

        public void GetHistoryBookmarkedContentForAppOwner(Action<List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>> bookmarkAction)
        {
            var userModel = CurrentUser;
            if (userModel != null)
            {
                bookmarkAction(userModel.HistoryBookmarks.Cast<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>().ToList());
            }
            else
            {
                bookmarkAction(new List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel>());
            }
        }

        public bool IsBookmarked(Microsoft.Xbox.Samples.Video.Models.MediaContentModel contentModel)
        {
            // Answers from the cached lookup, not from the user model's list, so the two must stay
            // in step through AddBookmark and RemoveBookmark.
            return this._bookmarkDictionary.ContainsKey(contentModel.Id);
        }

        public void GetBookmarkedContentForAllUsers(Action<Microsoft.Xbox.Samples.Video.Models.MediaContentModel> actionToInvokeWhenResultIsAvailable)
        {
        }

        public virtual AlnebexUserModel CurrentUser
        {
            get
            {
                // Returns the owner only while its xuid is still present in UserModels. After
                // removal this is null even if the owner field is briefly stale.
                if (this.ApplicationOwnerUserModel != null)
                {
                    var user = FindAlnebexUserFromXuid(this.ApplicationOwnerUserModel.Xuid);
                    if (user != null)
                    {
                        return user;
                    }
                }

                return null;
            }
        }
        
        #endregion

        #region IPlaybackProgressDataRepository

        public void SetProgress(Microsoft.Xbox.Samples.Video.Models.ProgramModel program, TimeSpan position)
        {
            var userModel = this.CurrentUser;
            if (userModel != null)
            {
                // Keeps one progress entry per program id, creating it on first save.
                var playbackProgress = userModel.ProgressList.FirstOrDefault(f => f.Id == program.Id);
                if (playbackProgress == null)
                {
                    playbackProgress = new AlnebexProgressModel();
                    userModel.ProgressList.Add(playbackProgress);
                }

                playbackProgress.Id = program.Id;
                // Duration is refreshed on every save, so the percentage uses the latest program
                // length.
                playbackProgress.Duration = program.Duration;
                playbackProgress.Progress = position;
                SaveUserModel(userModel);
            }
        }

        public void RemoveProgress(Microsoft.Xbox.Samples.Video.Models.ProgramModel program)
        {

        }       

        public TimeSpan GetProgress(Microsoft.Xbox.Samples.Video.Models.ProgramModel program)
        {
            var userModel = this.CurrentUser;
            if (userModel != null)
            {
                foreach (var progressModel in userModel.ProgressList)
                {
                    if (progressModel.Id == program.Id)
                    {
                        return progressModel.Progress;
                    }
                }
            }

            // Programs with no entry, or no current user, read as position zero.
            return TimeSpan.Zero;
        }

        public double GetProgressPercentage(Microsoft.Xbox.Samples.Video.Models.ProgramModel program)
        {
            var userModel = this.CurrentUser;
            double progressPercentage = 0;
            if (userModel != null)
            {
                foreach (var progressModel in userModel.ProgressList)
                {
                    if (progressModel.Id == program.Id)
                    {
                        var currentProgress = progressModel.Progress;
                        // Fraction watched, capped at 1. For example, 30 minutes of progress on a
                        // 60 minute program gives 0.5, and 70 minutes on a 60 minute program is
                        // capped to 1. The loop does not break, so if more than one entry has the
                        // same id, the last one wins.
                        progressPercentage = Math.Min(currentProgress.TotalSeconds/progressModel.Duration.TotalSeconds, 1);
                    }
                }
            }

            // Keeps the result from going below zero, so a negative stored position reads as 0.
            return Math.Max(progressPercentage, 0);
        }

        public void SetCompleted(Microsoft.Xbox.Samples.Video.Models.ProgramModel program)
        {
            // Completion is stored as a position of zero, so a finished program resumes from the
            // start and shows 0 percent.
            SetProgress(program, TimeSpan.Zero);
        }

        public void RemoveCompleted(Microsoft.Xbox.Samples.Video.Models.ProgramModel program)
        {

        }

        public bool GetCompleted(Microsoft.Xbox.Samples.Video.Models.ProgramModel program)
        {
            return false;
        }       

        public void ClearPlaybackProgress()
        {
            // Remove all progressModels from current user preferences
            var userModel = CurrentUser;
            var progress = userModel.ProgressList;
            progress.Clear();
            SaveUserModel(userModel);
        }

        #endregion

        #region Search History

        public void ClearSearchHistory()
        {
            // Get current user preferneces then clear our History list
            var userModel = CurrentUser;
            userModel.SearchHistoryList.Clear();
            SaveUserModel(userModel);
            // The message is sent after the save, so listeners see the cleared list.
            Messenger.Default.Send(new SearchHistoryClearedMessage());
        }

        public void AddSearchHistory(string queryString)
        {
            var user = CurrentUser;
            // Empty queries and calls with no current user are ignored.
            if (user == null || string.IsNullOrEmpty(queryString))
            {
                return;
            }

            // Matching is by exact string, so queries that differ only in case are stored
            // separately.
            var existingQuery = user.SearchHistoryList.FirstOrDefault(f => f == queryString);
            if (existingQuery == null)
            {
                // Caps search history at 6. The oldest query, at the end of the list, is removed
                // before the new one goes in at the front. A query that is already present is
                // neither moved nor saved again.
                if (user.SearchHistoryList.Count() >= 6)
                {
                    user.SearchHistoryList.Remove(user.SearchHistoryList.Last());
                }

                user.SearchHistoryList.Insert(0, queryString);
                SaveUserModel(user);
            }
        }
        
        private Action<List<string>> searchHistoryRequestWaitingForLoggedInUser;

        public void GetSearchHistory(Action<List<string>> searchHistory)
        {
            var user = CurrentUser;
            if (user != null)
            {
                searchHistory(user.SearchHistoryList);
            }
            else
            {
                // Only one waiting callback is held. A later request replaces an earlier one. It is
                // answered when an application owner is set.
                searchHistoryRequestWaitingForLoggedInUser = searchHistory;
            }
        }
        
        #endregion

        #region Other

        public void PersistUserData()
        {
            var userModel = CurrentUser;
            // Without a current user there is nothing to save.
            if (userModel != null)
            {
                SaveUserModel(userModel);
            }
        }

        #endregion        
    }
}
