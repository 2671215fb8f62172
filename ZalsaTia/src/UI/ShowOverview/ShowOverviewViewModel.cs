/*
 * View model for a show's overview page. The show comes from the page data, and the watchlist and
 * share state derive from it. When an overview result arrives, its first unrestricted item
 * replaces the show through BeginInvoke. The watchlist label is then refreshed and
 * catalogue-browsing presence is broadcast. The watchlist command toggles the show's bookmark and
 * re-raises the label, so the bound text switches between its add and remove strings.
 */
using ZalsaTia.Models.Show;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Services.Messages;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.Services.Presence;
using Microsoft.Xbox.Samples.Video.Services.SocialNetwork;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ZalsaTia.UI.ShowOverview
{
    public class ShowOverviewViewModel : AlnebexCoreViewModel
    {
        #region Members

        AlnebexShowModel show;        

        #region Service Dependencies

        /// <summary>
        /// Filled by the dependency injector; the members below use these services without null
        /// checks, so they must be set before the commands or dependent properties are used.
        /// </summary>
        [Inject]
		public ISocialNetworkPostInvoker SocialNetworkPostInvoker
		{
			get;
			set;
		}

        [Inject]
        public IParentalControlService ParentalControlService
        {
            get;
            set;
        }

        [Inject]
        public IPresenceService PresenceService
        {
            get;
            set;
        }

        [Inject]
        public IAlnebexBookmarkDataRepository BookmarkDataRepository
        {
            get;
            set;
        }

        #endregion

        #endregion

        #region Properties

        public AlnebexShowModel Show
        {
            get
            {
                return show;
            }

            set
            {
                this.show = value;
                RaisePropertyChanged("Show");
            }
        }

        #region Watchlist

        private bool IsInWatchlist
        {
            // Asks the repository on every read, so the value always reflects the current bookmark
            // state; a null Show is passed to the repository as is.
            get { return BookmarkDataRepository.IsBookmarked(this.Show); }
        }

        #endregion

        #region Blocked

        public bool IsBlocked
        {
            get
            {
                return false;
            }
        }

        #endregion

        #endregion

        #region OnDataSet

        public override void OnDataSet()
        {
            // Show becomes null when Data is not an AlnebexShowModel.
            Show = Data as AlnebexShowModel;
        }

        protected void OnGetShowOverviewComplete(IEnumerable<Microsoft.Xbox.Samples.Video.Models.MediaContentModel> result)
        {
            // Restricted items are filtered before the first item is taken; if none is left, the
            // show stays as the page data set it.
            result = ParentalControlService.FilterRestricted(result);
            if (!result.Any())
            {
                return;
            }

            // These steps run later through BeginInvoke, after this method has returned, and in
            // order: the label is raised only once the new Show is in place.
            base.BeginInvoke(
                () =>
                {
                    // Show becomes null if the first result is not a AlnebexShowModel.
                    Show = result.First() as AlnebexShowModel;
                    UpdateAddToWatchlistButtonLabel();

                    PresenceService.BroadcastCatalogueBrowsingPresence();
                });
           
        }
        #endregion

        #region Share
		#region ShareCommand
		public ICommand ShareCommand
		{
			get
			{
				// A new RelayCommand is built on each read; the event args given as its parameter
				// are passed with the current Show to the social post call.
				return new GalaSoft.MvvmLight.Command.RelayCommand<EventArgs>(e =>
					{
                        SocialNetworkPostInvoker.PostToFacebook(this.Show, e);
                    }
				);
			}
		}
		#endregion

		#region IsShareEnabled
		public bool IsShareEnabled
		{
			get
			{
                // Checks run left to right and stop at the first false, so
                // AllowSocialNetworkAccess is consulted even when Show is null.
                return this.SocialNetworkPostInvoker.AllowSocialNetworkAccess() &&
                       this.Show != null && this.Show.Thumbnail != null && this.Show.Title != null;
			}
		}
		#endregion
		
		#endregion

		#region Watchlist

		public string AddToWatchlistButtonLabel
		{
            get {
                // E.g. a bookmarked show yields the localized text for
                // "WatchlistButtonRemoveFromLabel", otherwise the add label.
                return this.IsInWatchlist ? Localization.GetByLocalizationKey("WatchlistButtonRemoveFromLabel") : Localization.GetByLocalizationKey("WatchlistButtonAddToLabel");
			}
		}

		private void UpdateAddToWatchlistButtonLabel()
		{
			// Only notifies; the getter recomputes the label from the repository when the binding
			// reads it again.
			RaisePropertyChanged("AddToWatchlistButtonLabel");
		}

		/// <summary>
		/// "Watchlist" command.  This was originally the "Favorite" command, but Watchlist, like favorites in the Xbox 360 dashboard, stores series (as Shows).
		/// </summary>
		public ICommand AddToWatchlistCommand
		{
			get
			{
				return new GalaSoft.MvvmLight.Command.RelayCommand(
					() =>
					{
						// Reads the repository state when the command executes, so repeated
						// invocations alternate between adding and removing the bookmark.
						if (this.IsInWatchlist)
						{
                            this.BookmarkDataRepository.RemoveBookmark(this.Show);
						}
						else
						{
							this.BookmarkDataRepository.AddBookmark(this.Show);
						}
						this.UpdateAddToWatchlistButtonLabel();
					}
				);
			}
		}

		#endregion
	}
}
