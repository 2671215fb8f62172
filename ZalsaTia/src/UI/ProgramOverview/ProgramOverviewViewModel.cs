/*
 * Backs the page for a single episode or film. OnDataSet takes the item from Data and sets the
 * visual state from its stored playback progress. It then raises the watchlist and parental
 * properties, broadcasts presence, and asks the media provider for the program's whole video list.
 * When that list arrives it is sorted by episode number, highest first, kept for playback, and
 * used to find the neighbouring episodes, after which loading ends. Commands toggle the bookmark
 * or send navigation messages. The date, rating and lock properties read Program each time, so
 * they need Program to be set.
 */
using System;
using System.Collections.Generic;

using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using System.Linq;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Models;
using ZalsaTia.Helpers;
using ZalsaTia.Services.Messages;

namespace ZalsaTia.UI.ProgramOverview
{
    /// <summary>
    /// Holds one program plus its neighbours and the sorted list of its videos, all filled in from
    /// OnDataSet and the provider's callback.
    /// </summary>
    public class ProgramOverviewViewModel : AlnebexCoreViewModel
    {
        private const string NotWatchedState = "NotWatchedState";
        private const string InProgressState = "InProgressState";
        private const string EndedState = "EndedState";
        private const string TitleOnlyState = "TitleOnlyState";

        private AlnebexEpisodeModel program;
        private EpisodeModel nextProgram;
        private EpisodeModel previousProgram;
        private double playbackProgress;
        /// <summary>
        /// Stays null until OnGetVideoListCompleted runs, which is why PlayVideoCommand has a
        /// one-item fallback.
        /// </summary>
        private MediaModelCollection _mediaModelCollection;

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public IAlnebexBookmarkDataRepository BookmarkDataRepository { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public IAlnebexPlaybackProgressRepository PlaybackProgressDataRepository { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.Presence.IPresenceService PresenceService { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.SocialNetwork.ISocialNetworkPostInvoker SocialNetworkPostInvoker { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.ParentalControl.IParentalControlService ParentalControlService { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.Authentication.IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

        /// <summary>
        /// Asks the repository on every read; nothing caches it, so the label and the toggle
        /// command always see the current bookmark state.
        /// </summary>
        private bool IsInWatchlist
        {
            get { return BookmarkDataRepository.IsBookmarked(Program); }
        }

        public AlnebexEpisodeModel Program
        {
            get { return program; }
            set
            {
                program = value;
                RaisePropertyChanged("Program");
            }
        }

        public EpisodeModel NextProgram
        {
            get { return nextProgram; }
            set
            {
                nextProgram = value;
                RaisePropertyChanged("NextProgram");
            }
        }

        public EpisodeModel PreviousProgram
        {
            get { return previousProgram; }
            set
            {
                previousProgram = value;
                RaisePropertyChanged("PreviousProgram");
            }
        }

        public double PlaybackProgress
        {
            get { return playbackProgress; }
            set
            {
                playbackProgress = value;
                RaisePropertyChanged("PlaybackProgress");
            }
        }

        /// <summary>
        /// Entry point once Data is assigned; the steps here run synchronously except the
        /// video-list request, whose result comes back through OnGetVideoListCompleted.
        /// </summary>
        public override void OnDataSet()
        {
            // Stays true until the list callback has found the neighbouring episodes.
            IsLoading = true;
            // Data must be a AlnebexEpisodeModel; the cast throws for any other type.
            Program = (AlnebexEpisodeModel)Data;

            // The as-cast gives null for models that are not AlnebexVideoModel, and such items are
            // never treated as films.
            var video = Data as ZalsaTia.Models.Video.AlnebexVideoModel;

            if (video!=null && video.VideoType == SeldaRel.VideoType.Film)
            {
                // Only this line sets IsMovie, and only to true, so it stays false for everything
                // but films.
                IsMovie = true;
                CurrentVisualStateName = TitleOnlyState;
            }
            
            UpdateProgress();
            UpdateAddToWatchlistButtonLabel();
            UpdateParentalState();
            // Browsing presence is sent on each OnDataSet, before the list request completes.
            PresenceService.BroadcastCatalogueBrowsingPresence();

            MediaDataProvider.GetVideoListForProgram(Program, OnGetVideoListCompleted, null);
        }

        /// <summary>
        /// Rebuilds the collection in descending episode order, keeping the provider's MaxSize,
        /// before neighbours are looked up in it.
        /// </summary>
        private void OnGetVideoListCompleted(MediaModelCollection result)
        {
            // Every item must be an AlnebexEpisodeModel, because the as-cast result is
            // dereferenced for Number; numbers 1, 3, 2 come out as 3, 2, 1.
            _mediaModelCollection = new MediaModelCollection(result.MediaModels.OrderBy(o => (o as AlnebexEpisodeModel).Number).Reverse().ToList(), result.MaxSize);

            // The neighbour lookups and the end of loading are deferred through BeginInvoke
            // instead of running directly inside the provider's callback.
            BeginInvoke(() =>
            {
                NextProgram = AlnebexMediaHelper.GetNextVideoFromList(Program, _mediaModelCollection.MediaModels);
                PreviousProgram = AlnebexMediaHelper.GetPreviousVideoFromList(Program, _mediaModelCollection.MediaModels);

                IsLoading = false;
            });
        }

        private void UpdateProgress()
        {
            // Example: 0 gives NotWatchedState, 0.4 gives InProgressState, and 1 gives EndedState;
            // this overwrites any state set earlier in OnDataSet.
            PlaybackProgress = PlaybackProgressDataRepository.GetProgressPercentage(Program);
            // The progress is a fraction capped at 1, so 1 is an episode watched to the end.
            CurrentVisualStateName = PlaybackProgress == 0 ? NotWatchedState : PlaybackProgress >= 1 ? EndedState : InProgressState;
        }

        public string AddToWatchlistButtonLabel
        {
            // The key is chosen from the live bookmark state, so raising AddToWatchlistButtonLabel
            // is enough to switch the text.
            get { return Localization.GetByLocalizationKey(IsInWatchlist ?
                @"WatchlistButtonRemoveFromLabel" : @"WatchlistButtonAddToLabel"); }
        }

        /// <summary>
        /// Raises a change only; the new text comes from the getter reading IsInWatchlist again.
        /// </summary>
        private void UpdateAddToWatchlistButtonLabel()
        {
            RaisePropertyChanged("AddToWatchlistButtonLabel");
        }

        public System.Windows.Input.ICommand PlayVideoCommand
        {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    if (Program == null)
                    {
                        return;
                    }

                    // Content behind the wall needs an app token; without one the user is sent to
                    // associate an account, and the player is not opened. AuthenticatedUser must
                    // be non-null here.
                    if (Program.IsBehindWall && string.IsNullOrEmpty(AuthenticatedUserRepository.AuthenticatedUser.AppToken))
                    {
                        MessengerInstance.Send(new NavigateToMessage(Pages.AssociateUserPage, null));
                        return;
                    }

                    // The whole sorted list goes to the player with this episode as current, so
                    // playback can move on through the list; until the list has come, the episode
                    // goes alone.
                    MessengerInstance.Send(new NavigateToMessage(Pages.PlayerPage, new AlnebexMediaContentCollectionModel { MediaContentModels = _mediaModelCollection != null ? _mediaModelCollection.MediaModels : new List<MediaContentModel> { Program }, CurrentMediaContentModel = Program}));
                });
            }
        }

        public System.Windows.Input.ICommand AddToWatchlistCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // Toggles the bookmark, then refreshes the label so it reflects the new state.
                    if (IsInWatchlist)
                    {
                        BookmarkDataRepository.RemoveBookmark(Program);
                    }
                    else
                    {
                        BookmarkDataRepository.AddBookmark(Program);
                    }

                    UpdateAddToWatchlistButtonLabel();
                });
            }
        }

        public System.Windows.Input.ICommand NextEpisodeCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    // The next episode is opened as a new program page rather than played
                    // directly.
                    MessengerInstance.Send(new NavigateToMessage(Pages.ProgramPivotPage, NextProgram));
                }, () =>
                {
                    // Disabled until the list callback has found a next episode, and at the end of
                    // the list.
                    return (NextProgram != null);
                });
            }
        }

        public System.Windows.Input.ICommand PrevEpisodeCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    MessengerInstance.Send(new NavigateToMessage(Pages.ProgramPivotPage, PreviousProgram));
                }, () =>
                {
                    // Disabled until the list callback has found a previous episode, and at the
                    // start of the list.
                    return (PreviousProgram != null);
                });
            }
        }

        public System.Windows.Input.ICommand ShareCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand<EventArgs>((EventArgs e) =>
                {
                    // The event args from the view are forwarded unchanged to the post.
                    SocialNetworkPostInvoker.PostToFacebook(Program, e);
                }, (EventArgs e) => {
                    // Sharing needs social access plus a program with both a thumbnail and a
                    // title.
                    return SocialNetworkPostInvoker.AllowSocialNetworkAccess() && 
                        Program != null && 
                        Program.Thumbnail != null && 
                        Program.Title != null;
                });
            }
        }

        public bool AllowSocialNetworkAccess
        {
            get
            {
                return SocialNetworkPostInvoker.AllowSocialNetworkAccess();
            }
        }

        public bool IsBlocked
        {
            get
            {
                // Any filter result other than Allow counts as blocked, not only an explicit deny.
                return ParentalControlService.CheckContentAccessibility(Program) != Microsoft.Xbox.Samples.Video.Services.ParentalControl.ContentRatingFilterType.Allow;
            }
        }

        /// <summary>
        /// Raises a change only; IsBlocked asks the parental control service again on read.
        /// </summary>
        public void UpdateParentalState()
        {
            this.RaisePropertyChanged("IsBlocked");
        }

        public string AirDate
        {
            get
            {
                string airDate = string.Empty;
                DateTime UnixEpoch = new DateTime(1970,1,1);

                // Dates on or before the Unix epoch, including DateTime's default value, count as
                // unset and show only the duration.
                if (Program.AirDate > UnixEpoch)
                {
                    // In the format string, "/" is the culture's date separator, so the output
                    // follows the current culture.
                    airDate = Localization.Format("AirDate",Program.AirDate.ToString("MM/dd/yyyy"),
                        AlnebexMediaHelper.DurationToString(Program.Duration));
                }
                else
                {
                    airDate = Localization.Format("DurationLength", AlnebexMediaHelper.DurationToString(Program.Duration));
                }

                return airDate;
            }
        }

        public string ExpirationDate
        {
            get
            {
                string expirationDate = string.Empty;
                DateTime UnixEpoch = new DateTime(1970, 1, 1);

                // An unset or pre-epoch expiration gives an empty string, so nothing is shown.
                if (Program.ExpirationDate > UnixEpoch)
                {
                    expirationDate = Localization.Format("AvailableUntil", Program.ExpirationDate.ToString("MM/dd/yyyy"));
                }

                return expirationDate;
            }
        }

        public string ContentRating
        {
            get
            {
                if (!string.IsNullOrEmpty(Program.ContentRating))
                {
                    // The rating is upper-cased before being put into the localized format; an
                    // empty or null rating yields an empty string.
                    return Localization.Format("ContentRating", Program.ContentRating.ToUpper());
                }

                return string.Empty;
            }
        }
        /// <summary>
        /// Content is unlocked when it is not behind the wall, or when the user's "Networks"
        /// property is a Dictionary&lt;string, object&gt; holding Program.Network as a key. Any
        /// other case is locked, including a missing property or one of another type.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                if (Program.IsBehindWall)
                {                  
                    object networksEntry;
                    if (IoC.Get<Microsoft.Xbox.Samples.Video.Services.Authentication.IAuthenticatedUserRepository>().AuthenticatedUser.Properties.TryGetValue("Networks", out networksEntry))
                    {
                        Dictionary<string, object> networks = networksEntry as Dictionary<string, object>;

                        if (networks != null && networks.ContainsKey(Program.Network))
                        {
                            return false;
                        }
                    }

                    return true;
                }

                return false;
            }
        }

        public bool IsMovie
        {
            get;
            private set;
        }
    }
}
