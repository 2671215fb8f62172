/*
 * Watchlist page. Setting the data requests the app owner's bookmarks from the repository. On the
 * callback, the page either builds item view models with a count caption and switches to the
 * watchlist visual state, or clears the list and switches to the empty state. LongListData gives
 * the long list page a loader that fetches the same bookmarks straight from the repository, plus
 * three sort options.
 */
using System.Collections.Generic;
using System.Linq;
using SeldaRel;
using ZalsaTia.Services.Interfaces;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using ZalsaTia.Models;
using Microsoft.Xbox.Samples.Video.UI;
using ZalsaTia.UI.SharedItemViews;

namespace ALTEVEL.Xbox.UI.AEWatchlist
{
    public class AEWatchlistViewModel : AECoreViewModel
    {
        /// <summary>
        /// Visual state names that are assigned to CurrentVisualStateName after each load.
        /// </summary>
        const string watchlistState = "WatchlistState";
        const string watchlistEmptyState = "WatchlistEmptyState";

        [Inject]
        public IAlnebexBookmarkDataRepository WatchlistDataRepository { get; set; }

        private LongListPageData longListData;
        public LongListPageData LongListData
        {
            get { return longListData; }
            set
            {
                longListData = value;
                RaisePropertyChanged("LongListData");
            }
        }

        IList<CoreViewModel> programItemViewModels;

        public IList<CoreViewModel> ProgramItemViewModels
        {
            get { return programItemViewModels; }
            set
            {
                programItemViewModels = value;
                RaisePropertyChanged("ProgramItemViewModels");
            }
        }

        string viewAllBtnCaption;

        public string ViewAllBtnCaption
        {
            get { return viewAllBtnCaption; }
            private set
            {
                viewAllBtnCaption = value;
                RaisePropertyChanged("ViewAllBtnCaption");
            }
        }

        override public void OnDataSet()
        {
            base.OnDataSet();
            LoadData(true);

            LongListData = new LongListPageData
            {
                SortOptions = new List<LabelValueItem>()
                {
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionAtoZ"), ESortType.AtoZ),
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionZtoA"), ESortType.ZtoA),
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionMostRecentlyAdded"), ESortType.Default)
                },
                DefaultSortIndex = 2,
                MoreOverflowTitle = Localization.GetByLocalizationKey("watchlist"),
                EmptyPageMessageKey = "EmptyPageMessage",
                LoadAllDataProvider = LoadBookmarkItems,
                IsDataVolatile = true,
            };
        }

        /// <summary>
        /// Virtual, so a subclass can change how or whether the bookmarks are requested.
        /// </summary>
        protected virtual void LoadData(bool loadAlways)
        {
             if (loadAlways)
             {
                 IsLoading = true;
                 WatchlistDataRepository.GetBookmarkedContentForAppOwner(OnGetBookmarksCompleted);
             }
        }

        private void OnGetBookmarksCompleted(IEnumerable<MediaContentModel> watchlist)
        {
            // All of the handling, including the null check, runs inside BeginInvoke.
            BeginInvoke(() =>
            {
                IsLoading = false;

                // A null result and an empty result both lead to the empty state. Count() walks
                // the whole sequence to check for any items.
                if (watchlist != null && watchlist.Count() > 0)
                {
                    ProgramItemViewModels = watchlist.Select(SharedItemViewModelHelper.GetContentItemViewModel).ToList();
                    // The caption counts the items actually shown, unlike the show page, which
                    // uses the provider's MaxSize. For example, 5 bookmarks give "ViewAllNum"
                    // formatted with 5.
                    ViewAllBtnCaption = Localization.Format("ViewAllNum", ProgramItemViewModels.Count);
                    CurrentVisualStateName = watchlistState;
                }
                else
                {
                    // Clearing the list means items from an earlier load do not stay on screen
                    // once the watchlist becomes empty.
                    ProgramItemViewModels = null;
                    CurrentVisualStateName = watchlistEmptyState;
                }
            });
        }

        public void LoadBookmarkItems(System.Action<List<MediaContentModel>> onSuccessCallback)
        {
            // The callback is passed straight through, with no parental filtering, unlike the show
            // page's full list loader.
            WatchlistDataRepository.GetBookmarkedContentForAppOwner(onSuccessCallback);
        }
    }
}
