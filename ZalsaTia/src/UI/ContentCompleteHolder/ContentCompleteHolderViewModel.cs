/*
 * Drives the screen shown when a video ends: it shows the finished episode, finds the next one and
 * counts down to playing it. OnDataSet sets Program once, either from a collection model that
 * already carries the list, or from a single episode whose list is fetched and ordered in
 * OnGetVideoListCompleted. Setting NextProgram builds its item view model and switches the visual
 * state; if the timer still exists, it also starts a one-second DispatcherTimer. Each tick lowers
 * Count and updates CountDownNotice, and at zero the next episode plays. Play, reached from either
 * command or from the countdown, first drops the timer through SmashTimer and then navigates to
 * the player.
 */
using ZalsaTia.Models;
using ZalsaTia.Services.Interfaces;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Threading;
using SeldaRel.Models;
using ZalsaTia.Models.Video;
using ZalsaTia.Services;
using ZalsaTia.Services.Messages;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using Microsoft.Xbox.Samples.Video.UI;
using XBOXServices = Microsoft.Xbox.Samples.Video.Services;
using ZalsaTia.Helpers;
using ZalsaTia.UI.SharedItemViews;
using Microsoft.Xbox.Samples.Video.Common;
using CoreViewModel = Microsoft.Xbox.Samples.Video.UI.CoreViewModel;

namespace ZalsaTia.UI.ContentCompleteHolder
{
    public class ContentCompleteHolderViewModel : AlnebexCoreViewModel
    {
        public const string DisableShareVisualStateName = "ShareDisabled";
        public const string EnableShareVisualStateName = "ShareEnabled";
        private const string NextItemsVisibleState = "NextItemsVisibleState";
        private const string NextItemsCollapsedState = "NextItemsCollapsedState";
        private const string HighDefState = "HighDefState";
        private const string StandardDefState = "StandardDefState";
        /// <summary>
        /// SmashTimer sets this to null. After that, the NextProgram setter starts no countdown,
        /// and CreateTimer must not be called.
        /// </summary>
        DispatcherTimer AutoPlayTimer = new DispatcherTimer(); 
        /// <summary>
        /// Seconds left before autoplay, read as a number from the ContentCompleteTimer
        /// localization key. ResetTimer reloads it, and each tick lowers it by one.
        /// </summary>
        int Count = Convert.ToInt32(Localization.GetByLocalizationKey("ContentCompleteTimer"));
        string MediaType = " ";
        EpisodeModel program;
        EpisodeModel nextProgram;
        /// <summary>
        /// Public backing fields: assigning them directly skips RaisePropertyChanged, so the view
        /// only updates when the matching properties are set.
        /// </summary>
        public CoreViewModel nextItemViewModel;
        public CoreViewModel programItemViewModel;
        string countDownNotice;

        [Inject]
        public IAlnebexSocialNetworkPostInvoker SocialNetworkPostInvoker { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        [Inject]
        public IAlnebexBookmarkDataRepository BookmarkDataRepository { get; set; }

        [Inject]
        public IPresenceService PresenceService { get; set; }

        /// <summary>
        /// Asks the repository on every read, so BookmarkText and ToggleBookmark always see the
        /// current state.
        /// </summary>
        bool IsBookmarked
        {
            get
            {
                return BookmarkDataRepository.IsBookmarked(this.program);
            }
        }

        public EpisodeModel Program
        {
            get { return program; }
            set
            {
                this.program = value;
                RaisePropertyChanged("Program");
                // Rebuilt after the Program notice; ProgramItemViewModel then raises its own
                // notice for the new program.
                ProgramItemViewModel = SharedItemViewModelHelper.GetContentItemViewModel(this.Program); 
            }
        }

        public EpisodeModel NextProgram
        {
            get { return nextProgram; }
            set
            {
                this.nextProgram = value;
                NextItemViewModel = SharedItemViewModelHelper.GetContentItemViewModel(this.NextProgram);
                RaisePropertyChanged("NextProgram");
                UpdateNextProgramVisualState();
                // Without a next program, or once the timer is dropped (the program is played or
                // the page left before the list came), no countdown starts and nothing autoplays.
                if(nextProgram != null && AutoPlayTimer != null) {
                    CreateTimer();
                }
            }
        }

        public CoreViewModel NextItemViewModel
        {
            get { return nextItemViewModel; }
            set
            {
                this.nextItemViewModel = value;
                RaisePropertyChanged("NextItemViewModel");
            }
        }

        public CoreViewModel ProgramItemViewModel
        {
            get { return programItemViewModel; }
            set
            {
                this.programItemViewModel = value;
                RaisePropertyChanged("ProgramItemViewModel");
            }
        }

        /// <summary>
        /// The episodes used to find the next one and handed to the player. It stays null until a
        /// collection model or the fetched list supplies it.
        /// </summary>
        private List<Microsoft.Xbox.Samples.Video.Models.MediaContentModel> programList { get; set; }


        public override void OnDataSet()
        {
            base.OnDataSet();

            // Setup runs only while Program is unset, so a later data set on the same instance
            // keeps the first program and its countdown.
            if (this.Program == null)
            {
                // A collection already carries its list and current item, so the next episode is
                // found at once, without a fetch.
                if (this.Data is AlnebexMediaContentCollectionModel)
                {
                    AlnebexMediaContentCollectionModel data = this.Data as AlnebexMediaContentCollectionModel;
                    programList = data.MediaContentModels;
                    Program = data.CurrentMediaContentModel as EpisodeModel;
                    NextProgram = AlnebexMediaHelper.GetNextVideoFromList(Program, programList);
                }
                else
                {
                    // A lone episode has no list yet: Program is shown now, and NextProgram waits
                    // for the fetch callback.
                    this.Program = Data as EpisodeModel;
                    MediaDataProvider.GetVideoListForProgram(Program, this.OnGetVideoListCompleted, null);
                }
            }
        }

        /// <summary>
        /// Callback for GetVideoListForProgram. It assumes every returned model is an
        /// AlnebexEpisodeModel, since the sort reads Number through that cast. Setting NextProgram
        /// here is what starts the countdown on this path.
        /// </summary>
        private void OnGetVideoListCompleted(MediaModelCollection result)
        {
            // Newest first, as ProgramOverview orders it: the next episode is the one before.
            programList = result.MediaModels.OrderBy(o => (o as AlnebexEpisodeModel).Number).Reverse().ToList();
            NextProgram = AlnebexMediaHelper.GetNextVideoFromList(Program, programList);
            // Presence is broadcast only on the fetch path, not when a collection was passed in.
            PresenceService.BroadcastCatalogueBrowsingPresence();
        }

        public bool AllowSocialNetworkAccess
        {
            get
            {
                return SocialNetworkPostInvoker.AllowSocialNetworkAccess();
            }
        }

        private void UpdateNextProgramVisualState()
        {
            // The state is chosen when the queued action runs and reads NextProgram at that
            // moment, so repeated sets end in the state for the last value.
            DispatcherHelper.BeginInvokeAtEndOfUiQueue(() =>
                {
                    if (this.NextProgram != null)
                    {
                        CurrentVisualStateName = ContentCompleteHolderViewModel.NextItemsVisibleState;
                    }
                    else
                    {
                        CurrentVisualStateName = ContentCompleteHolderViewModel.NextItemsCollapsedState;
                    }
                });

        }
        /// <summary>
        /// Calling this again restarts the countdown from the full Count. Removing the handler
        /// before adding it keeps exactly one subscription, however often this runs.
        /// </summary>
        public void CreateTimer()
        {
            AutoPlayTimer.Stop();
            AutoPlayTimer.Interval = TimeSpan.FromMilliseconds(1000);
            AutoPlayTimer.Tick -= AutoPlayTimer_Tick;
            AutoPlayTimer.Tick += AutoPlayTimer_Tick;
            ResetTimer();
            AutoPlayTimer.Start();
        }

        /// <summary>
        /// Count is lowered before the check. With Count 10, the first tick after one second shows
        /// 9, and the tenth tick reaches 0 and plays, so playback starts Count seconds after the
        /// timer starts. A starting value of 0 or less goes negative and never plays.
        /// </summary>
        private void AutoPlayTimer_Tick(object sender, EventArgs e)
        {
            UpdateCountDownNotice();
            if (Count == 0 && NextProgram != null)
            {
                PlayNext();
            }
        }

        public void ResetTimer()
        {
            Count = Convert.ToInt32(Localization.GetByLocalizationKey("ContentCompleteTimer"));
        }

        /// <summary>
        /// Stops and releases the timer for good. The null check lets this run more than once, and
        /// Count is reset for any later notice.
        /// </summary>
        public void SmashTimer()
        {
            if (AutoPlayTimer != null)
            {
                AutoPlayTimer.Stop();
                AutoPlayTimer.Tick -= AutoPlayTimer_Tick;
                AutoPlayTimer = null;
            }
            ResetTimer();
        }

        public void UpdateCountDownNotice()
        {
            Count--;
            MediaType = "episode";
            CountDownNotice = "Next " + MediaType + " in " + Count + " seconds... ";
        }

        public string CountDownNotice
        {
            get { return countDownNotice; }
            set
            {
                countDownNotice = value;
                RaisePropertyChanged("CountDownNotice");
            }
        }

        /// <summary>
        /// Each read returns a new RelayCommand; it replays the finished program, not the next one.
        /// </summary>
        public ICommand PlayVideoCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        Play(this.program);
                    });
            }
        }

        private void PlayNext()
        {
            Play(NextProgram);
        }

        /// <summary>
        /// Stops the countdown first so it cannot fire a second navigation, then opens the player
        /// with the whole list so playback can continue through it; until the list has come, the
        /// program goes alone.
        /// </summary>
        private void Play(ProgramModel program)
        {
            SmashTimer();
            AlnebexMediaContentCollectionModel collectionModel = new AlnebexMediaContentCollectionModel();
            collectionModel.CurrentMediaContentModel = program; 
            collectionModel.MediaContentModels = programList ?? new List<MediaContentModel> { program };
            MessengerInstance.Send<NavigateBackThenToMessage>(new NavigateBackThenToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.PlayerPage, collectionModel, 1));
        }

        /// <summary>
        /// Gets the command to toggle the currently viewed program's bookmark
        /// </summary>
        public ICommand ToggleBookmarkCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        ToggleBookmark();
                    }
                    );
            }
        }


        /// <summary>
        /// Toggles the currently viewed program's bookmark.
        /// If the program is currently added to the watchlist, the program will be removed; otherwise 
        /// the program will be added to the watchlist.
        /// </summary>
        public void ToggleBookmark()
        {
            // Any exception from the repository is caught and ignored. In that case BookmarkText
            // raises no change, so the label keeps its old text.
            try
            {
                if (IsBookmarked)
                {
                    this.BookmarkDataRepository.RemoveBookmark(this.Program);
                }
                else
                {
                    this.BookmarkDataRepository.AddBookmark(this.Program);
                }


                RaisePropertyChanged("BookmarkText");
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Gets the Add/Remove to/from watchlist text for the currently viewed program
        /// </summary>
        public string BookmarkText
        {
            get
            {
                // Re-read on every access; the change notice from ToggleBookmark makes the view
                // fetch the new label.
                return IsBookmarked ? Localization.GetByLocalizationKey("WatchlistButtonRemoveFromLabel") : Localization.GetByLocalizationKey("WatchlistButtonAddToLabel");
               
            }
        }

        public ICommand PlayNextVideoCommand
        {
            get
            {
                return new RelayCommand(
                    () =>
                    {
                        PlayNext();
                    });
            }
        }

        public ICommand ShareCommand
        {
            get
            {
                return new RelayCommand<EventArgs>((e) =>
                {
                    // The countdown is paused, not reset, while posting. The callback restarts it
                    // on the UI thread, so it resumes from the remaining Count.
                    this.AutoPlayTimer.Stop();
                    this.SocialNetworkPostInvoker.PostToFacebook(Program, e, false,  () =>
                        DispatcherHelper.BeginInvoke(() => this.AutoPlayTimer.Start()));
                },
               (e) =>
               {
                   // Sharing is offered only when social access is allowed and the current program
                   // has both a thumbnail and a title.
                   return this.SocialNetworkPostInvoker.AllowSocialNetworkAccess() && Program != null && Program.Thumbnail != null && this.Program.Title != null;
               }
                );
            }
        }

        /// <summary>
        /// Gets a value indicating whether the program is blocked due to parental control.
        /// </summary>
        public bool IsBlocked
        {
            get
            {
                return !this.IsContentAccessible(this.Program);
            }
        }

        /// <summary>
        /// Applies the same parental-control rule as IsBlocked, but to NextProgram.
        /// </summary>
        public bool IsNextBlocked
        {
            get
            {
                return !this.IsContentAccessible(this.NextProgram);
            }
        }

        
        private bool IsContentAccessible(ProgramModel model)
        {
            // Only the Allow result counts as playable; every other rating filter result
            // marks the content blocked.
            return this.ParentalControlService.CheckContentAccessibility(model) == ContentRatingFilterType.Allow;
        }
    }
}
