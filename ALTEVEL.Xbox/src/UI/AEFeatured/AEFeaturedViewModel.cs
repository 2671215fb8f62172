/*
 * Loads featured media when data is set, filters it through parental controls, and shows it either
 * as one hero item or as a rotator plus a grid. OnDataSet calls LoadData, which requests featured
 * items from the injected provider. The callback filters the results, then builds view models
 * inside BeginInvoke and sets bound properties that raise change notifications. OnDataSet also
 * builds LongListData for the all-featured overflow page. Two commands open the watchlist and
 * last-played overflow pages, each passing a loader delegate that reads from the bookmark
 * repository.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SeldaRel;
using ZalsaTia.Models;
using ZalsaTia.Services.Interfaces;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.ParentalControl;
using Microsoft.Xbox.Samples.Video.UI;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using ZalsaTia.UI.SharedItemViews.Featured;
using ZalsaTia.UI.SharedItemViews;


namespace ALTEVEL.Xbox.UI.AEFeatured
{
    public class AEFeaturedViewModel : AECoreViewModel
    {
        /// <summary>
        /// Caps the rotator at 5 items; LoadData asks for twice this, 10, so items past the first
        /// five carousel ones go to the grid.
        /// </summary>
        public const int RotatorItemNum = 5;

        /// <summary>
        /// Visual state applied when exactly one featured view model survives filtering and
        /// conversion.
        /// </summary>
        private const string _singleFeaturedItemState = "SingleFeaturedItemState";
        private CoreViewModel _singleFeaturedItem;
        private IEnumerable<FeaturedItemViewModel> restFeaturedItems;
        private string viewAllBtnCaption;
        private IEnumerable<FeaturedItemViewModel> rotatorContent;

        /// <summary>
        /// Used both by LoadData, which requests 10 items, and by LoadAllFeaturedItems, which
        /// passes a count of 0.
        /// </summary>
        [Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        [Inject]
        public IParentalControlService ParentalControlService { get; set; }

        #region View Properties

        public CoreViewModel SingleFeaturedItem
        {
            get { return _singleFeaturedItem; }
            set
            {
                _singleFeaturedItem = value;
                this.RaisePropertyChanged("SingleFeaturedItem");
            }
        }

        public LongListPageData LongListData { get; set; }

        public IEnumerable<FeaturedItemViewModel> RestFeaturedItems
        {
            get { return restFeaturedItems; }
            set
            {
                restFeaturedItems = value;
                this.RaisePropertyChanged("RestFeaturedItems");
            }
        }

        public string ViewAllBtnCaption
        {
            get { return viewAllBtnCaption; }
            private set
            {
                viewAllBtnCaption = value;
                this.RaisePropertyChanged("ViewAllBtnCaption");
            }
        }

        public IEnumerable<FeaturedItemViewModel> RotatorContent
        {
            get
            {
                return rotatorContent;
            }
            set
            {
                rotatorContent = value;
                // Any non-null rotator content clears IsLoading, and assigning null sets it again,
                // so publishing the rotator ends the loading state on the multi-item path.
                IsLoading = rotatorContent == null;
                this.RaisePropertyChanged("RotatorContent");
            }
        }

        /// <summary>
        /// Builds a new command on every get; DefaultSortIndex 2 selects most recently added, the
        /// third entry in this list.
        /// </summary>
        public ICommand NavigateToFavoritesCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Go to more page with watchlist items
                    LongListPageData watchlistPageData = new LongListPageData()
                    {
                        SortOptions = new List<LabelValueItem>
                        {                
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionAtoZ"), ESortType.AtoZ),
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionZtoA"), ESortType.ZtoA),
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionMostRecentlyAdded"), ESortType.Default)
                        },
                        DefaultSortIndex = 2,
                        MoreOverflowTitle = Localization.GetByLocalizationKey("watchlist"),
                        EmptyPageMessageKey = "WatchlistEmptyMsg",
                        LoadAllDataProvider = LoadBookmarkItems,
                        IsDataVolatile = true
                    };

                    Messenger.Default.Send(new NavigateToMessage(Pages.MoreOverflowPage, watchlistPageData));
                });
            }
        }

        /// <summary>
        /// Most recently added is first in this list and no DefaultSortIndex is set, unlike the
        /// watchlist page.
        /// </summary>
        public ICommand NavigateToLastPlayedCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    // Go to more page with last viewed items
                    LongListPageData lastPlayedPageData = new LongListPageData()
                    {
                        SortOptions = new List<LabelValueItem>
                        {  
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionMostRecentlyAdded"), ESortType.Default),        
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionAtoZ"), ESortType.AtoZ),
                            new LabelValueItem(Localization.GetByLocalizationKey("SortOptionZtoA"), ESortType.ZtoA),
                        },
                        MoreOverflowTitle = Localization.GetByLocalizationKey("LastPlayed"),
                        EmptyPageMessageKey = "EmptyPageMessage",
                        LoadAllDataProvider = LoadLastPlayedItems,
                        IsDataVolatile = true
                    };

                    Messenger.Default.Send(new NavigateToMessage(Pages.MoreOverflowPage, lastPlayedPageData));
                });
            }
        }

        /// <summary>
        /// Resolves the bookmark repository on each call and hands the callback straight to it, so
        /// these results skip the parental-control filter that LoadAllFeaturedItems applies.
        /// </summary>
        public void LoadBookmarkItems(Action<List<MediaContentModel>> onSuccessCallback)
        {
            IoC.Get<IAlnebexBookmarkDataRepository>().GetBookmarkedContentForAppOwner(onSuccessCallback);
        }

        /// <summary>
        /// Same pattern as LoadBookmarkItems but uses the history query, feeding the last-played
        /// page.
        /// </summary>
        public void LoadLastPlayedItems(Action<List<MediaContentModel>> onSuccessCallback)
        {
            IoC.Get<IAlnebexBookmarkDataRepository>().GetHistoryBookmarkedContentForAppOwner(onSuccessCallback);
        }

        public void LoadAllFeaturedItems(Action<List<MediaContentModel>> onSuccessCallback)
        {
            // Unwraps the collection so the overflow page receives a plain list, filtered by
            // parental controls like the page's own; a null collection would throw here.
            Action<MediaModelCollection> onSuccess = (mediaList) => onSuccessCallback.Invoke(ParentalControlService.FilterRestricted(mediaList.MediaModels).ToList());
            MediaDataProvider.GetFeaturedItems(0, onSuccess);
        }

        #endregion

        public override void OnDataSet()
        {
            base.OnDataSet();

            // Starts the asynchronous fetch first; its callback may run after LongListData below
            // has been built.
            LoadData(true);

            LongListData = new LongListPageData()
            {
                LoadAllDataProvider = LoadAllFeaturedItems,
                SortOptions = new List<LabelValueItem>
                {
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionFeatured"), ESortType.Default),
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionAtoZ"), ESortType.AtoZ),
                    new LabelValueItem(Localization.GetByLocalizationKey("SortOptionZtoA"), ESortType.ZtoA)
                },
                FilterOptions = new List<LabelValueItem>()
                {
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionAll"), EFilterType.All),
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionShowsOnly"), EFilterType.Shows),
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionEpisodeOnly"), EFilterType.Episodes),
                    new LabelValueItem(Localization.GetByLocalizationKey("FilterOptionClipsOnly"), EFilterType.Clips)
                },
                MoreOverflowTitle = Localization.GetByLocalizationKey("AllFeatured")
            };
            // LongListData is a plain auto-property, so the change notification has to be raised
            // by hand after assigning it.
            this.RaisePropertyChanged("LongListData");
        }

        #region Data Request

        /// <summary>
        /// With loadAlways false nothing is requested and IsLoading is left as it is.
        /// </summary>
        private void LoadData(bool loadAlways)
        {
            if (loadAlways)
            {
                IsLoading = true;

                // Requests 5 * 2 = 10 items.
                MediaDataProvider.GetFeaturedItems(RotatorItemNum * 2, OnGetFeaturedItemsCompleted);
            }
        }

        protected void OnGetFeaturedItemsCompleted(MediaModelCollection result)
        {
            // A null result or a MaxSize of 0 changes none of the view properties.
            if (result != null && result.MaxSize > 0)
            {
                // Filtering happens before BeginInvoke; only the view-model building and property
                // updates run inside it.
                var filteredResults = ParentalControlService.FilterRestricted(result.MediaModels);

                BeginInvoke(() =>
                {
                    // OfType drops media whose view model is not a FeaturedItemViewModel, so this
                    // count can be lower than the filtered media count.
                    var featuredItems = filteredResults.Select<MediaContentModel, CoreViewModel>(SharedItemViewModelHelper.GetContentItemViewModel).OfType<FeaturedItemViewModel>().ToList();
                    // Exactly one item gives the single-hero state; zero items fall through to the
                    // else branch and produce an empty rotator and grid.
                    if (featuredItems.Count() == 1)
                    {
                        var vm = featuredItems.First();
                        vm.AnalyticsInfo = "Hero:1";
                        SingleFeaturedItem = vm;
                        CurrentVisualStateName = _singleFeaturedItemState;
                        // Cleared directly because RotatorContent, whose setter normally clears
                        // it, is not set on this path.
                        IsLoading = false;
                    }
                    else
                    {
                        // Takes the first five carousel-flagged items in order; for example, 10
                        // items with 7 carousel ones give Hero:1 to Hero:5, and the other 5 become
                        // Grid:1 to Grid:5.
                        var rotatorItem = featuredItems.Where(w => w.FeaturedModel.IsCarousel).Take(RotatorItemNum).ToList();
                        int rotatorIndex = 1;
                        foreach (var item in rotatorItem)
                        {
                            item.AnalyticsInfo = "Hero:" + rotatorIndex++;
                        }
                        RotatorContent = rotatorItem;

                        // Except keeps the remaining items in their original order, including
                        // carousel items beyond the first five.
                        var restFeatureItems = featuredItems.Except(rotatorItem).ToList();
                        int gridIndex = 1;
                        foreach (var item in restFeatureItems)
                        {
                            item.AnalyticsInfo = "Grid:" + gridIndex++;
                        }
                        RestFeaturedItems = restFeatureItems;
                        // Uses MaxSize from the result rather than the filtered count, so the
                        // caption can exceed the number of items shown.
                        ViewAllBtnCaption = Localization.Format("ViewAllNum", result.MaxSize);
                    }
                });
            }
        }
        #endregion
    }
}
