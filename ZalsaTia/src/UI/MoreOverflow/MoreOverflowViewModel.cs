using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace ZalsaTia.UI.MoreOverflow
{
    /// <summary>
    /// Defines the more page view model.
    /// </summary>
    /// <seealso cref="Microsoft.Xbox.Samples.Video.Controls.List.ILoadItems" />
    /// <seealso cref="Microsoft.Xbox.Samples.Video.Common.IDoNotRegister" />
    public class MoreOverflowViewModel : AlnebexCoreViewModel, Microsoft.Xbox.Samples.Video.Controls.List.ILoadItems
        , Microsoft.Xbox.Samples.Video.Common.IDoNotRegister
    {
        #region State constants

        /// <summary>
        /// The result is empty state name
        /// </summary>
        private const string _resultEmptyStateName = "ResultEmptyState";
        /// <summary>
        /// The result is not empty state name
        /// </summary>
        private const string _resultNotEmptyStateName = "ResultNotEmptyState";
        #endregion


        /// <summary>
        /// The long list page data
        /// </summary>
        private Models.LongListPageData _longListPageData = null;
        /// <summary>
        /// The item loaded event handler
        /// </summary>
        private EventHandler _itemLoadedEventHandler = null;

        /// <summary>
        /// The event that fires when all the items have been loaded,
        /// </summary>
        public event EventHandler ItemsLoaded
        {
            add
            {
                // Explicit accessors keep one private multicast delegate, which
                // BroadCastItemsLoadedEvent invokes directly instead of raising a field-like
                // event.
                _itemLoadedEventHandler = (EventHandler)Delegate.Combine(this._itemLoadedEventHandler, value);
            }
            remove
            {
                _itemLoadedEventHandler = (EventHandler)Delegate.Remove(this._itemLoadedEventHandler, value);
            }
        }
        /// <summary>
        /// Gets or sets the parental control service.
        /// </summary>
        /// <value>The parental control service.</value>
        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.ParentalControl.IParentalControlService ParentalControlService { get; set; }
        /// <summary>
        /// Gets or sets the authenticated user repository.
        /// </summary>
        /// <value>The authenticated user repository.</value>
        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.Authentication.IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }
        /// <summary>
        /// Gets or sets the paged list data service.
        /// </summary>
        /// <value>The paged list data service.</value>
        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public Microsoft.Xbox.Samples.Video.Services.IPagedListDataService PagedListDataService { get; set; }

        /// <summary>
        /// Gets a value indicating whether a data request is in progress.
        /// </summary>
        /// <returns><c>true</c> if the data is loading; otherwise, <c>false</c>.</returns>
        public bool IsRequestDataInProgress { get; private set; }

        /// <summary>
        /// The paged content key
        /// </summary>
        public object PagedListKey { get; private set; }

        /// <summary>
        /// Called when [data set].
        /// </summary>
        public override void OnDataSet()
        {
            // SetData holds the real setup, so a subclass can pass a different object while
            // keeping the same steps.
            this.SetData(Data);
        }

        /// <summary>
        /// Sets the data.
        /// </summary>
        /// <param name="data">The data.</param>
        protected void SetData(object data)
        {
            // The base is called from here rather than from OnDataSet, so every caller of SetData
            // still runs it.
            base.OnDataSet();
            // The data must be a LongListPageData. Any other value leaves the field null, and the
            // next line then throws.
            _longListPageData = data as Models.LongListPageData;

            // This key has to be set before the saved filter and sort are restored, because the
            // lookup uses it.
            PagedListKey = _longListPageData.PagedListDataServiceId;
            PageHeader = _longListPageData.MoreOverflowTitle;
            IsDataVolatile = _longListPageData.IsDataVolatile;
            // Saved selections are restored before the option lists are filled. That lets the
            // _SetFirst...AsSelected methods keep a restored choice whose Value is still offered.
            RetrieveFilterAndSortOptionFromPagedListService();

            ItemsToLoadPerRequest = Microsoft.Xbox.Samples.Video.Common.InversionOfControl.IoC.Get<Microsoft.Xbox.Samples.Video.Services.IServerSettings>().PaginationSize;

            this._PopulateFilterOptions();
            this._PopulateSortOptions();
        }
        /// <summary>
        /// Sets the loading in progress.
        /// </summary>
        /// <param name="inProgress">if set to <c>true</c> [in progress].</param>
        private void _SetLoadingInProgress(bool inProgress)
        {
            base.IsLoading = inProgress;
            IsRequestDataInProgress = inProgress;
        }

        /// <summary>
        /// Gets a value indicating whether the data is volatile.
        /// </summary>
        public bool IsDataVolatile { get; private set; }

        /// <summary>
        /// Gets the items to load per request.
        /// </summary>
        public int ItemsToLoadPerRequest { get; private set; }

        /// <summary>
        /// Loads the items.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="size">The size.</param>
        /// <param name="onResult">The on result.</param>
        /// <param name="onError">The on error.</param>
        public void LoadItems(int start, int size, Action<object, bool> onResult, Action<object> onError)
        {
            // Before SetData or after DisposeModel there is no page data. The call then returns
            // without calling onResult or onError.
            if (this._longListPageData == null)
            {
                return;
            }

            this._SetLoadingInProgress(true);
                      
            // Sources are tried in order: the cached full list (skipped when data is volatile),
            // then the load-all provider, then the paged provider.
            if (this._longListPageData.List != null && !this._longListPageData.IsDataVolatile)
            {
                this._ApplyFilterAndSort(onResult);
            }
            else if (this._longListPageData.LoadAllDataProvider != null)
            {
                // Load-all ignores start and size. The whole result is converted, cached in List,
                // and then filtered and sorted locally.
                this._longListPageData.LoadAllDataProvider((result) =>
                {
                    // A page disposed while the list was loading has no page data; the result is
                    // dropped.
                    if (this._longListPageData == null)
                    {
                        return;
                    }

                    var viewModels = result.Select(ZalsaTia.UI.SharedItemViews.SharedItemViewModelHelper.GetContentItemViewModel).ToList();

                    this.ProcessItemViewModelsBeforeRender(viewModels);

                    // Caching the list lets a later non-volatile load, for example after a filter
                    // change, skip the provider.
                    this._longListPageData.List = viewModels;
                      
                    this._ApplyFilterAndSort(onResult);
                });
            }
            else if (this._longListPageData.LoadPagedDataProvider != null)
            {
                // A shared LoadOptions object from the page data is changed in place. Without one,
                // each call builds a fresh object.
                var loadOptions = this._longListPageData.LoadOptions;
                if (loadOptions == null)
                {
                    loadOptions = new Models.LoadOptions();
                }
                // In paged mode the filter and sort go to the provider instead of being applied
                // locally.
                loadOptions.Filter = this.SelectedFilter;
                loadOptions.Sort = this.SelectedSort;

                this._longListPageData.LoadPagedDataProvider(start, size, loadOptions, (result) =>
                {
                    this._OnPagedItemsLoaded(start, size, result, onResult);
                });
            }
        }

        /// <summary>
        /// Called when paged items are loaded.
        /// for handling both mobile and top contents
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="size">The size.</param>
        /// <param name="result">The result.</param>
        /// <param name="onResult">The on result.</param>
        private void _OnPagedItemsLoaded(int start, int size, Models.MediaModelCollection result, Action<object, bool> onResult)
        {
            // Determine whether all the items are loaded
            bool allItemsLoaded = (start + result.MediaModels.Count >= result.MaxSize) || (start == 0 && result.MediaModels.Count == 0);
            // The end test above: with start 40, 20 items returned and MaxSize 60, 40 + 20 >= 60
            // ends paging. An empty first page also ends it, whatever MaxSize says.
            this.PagedListMaxSize = result.MaxSize;

            var viewModels = result.MediaModels.Select(ZalsaTia.UI.SharedItemViews.SharedItemViewModelHelper.GetContentItemViewModel).ToList();
            // The provider callback may run off the UI thread, so view model changes and onResult
            // are marshalled to the dispatcher.
            Microsoft.Xbox.Samples.Video.Common.Helpers.DispatcherHelper.BeginInvoke(() =>
            {
                // A page disposed while the page of items was loading drops it.
                if (this._longListPageData == null)
                {
                    return;
                }

                this.ProcessItemViewModelsBeforeRender(viewModels);

                // Assumes every converted item is a AlnebexItemViewModel; any other type makes the
                // cast null and the assignment below throws.
                onResult(viewModels, allItemsLoaded);

                foreach (var vm in viewModels)
                {
                    ((vm as ZalsaTia.UI.SharedItemViews.AlnebexItemViewModel)).PagedContentKey = PagedListKey as string;
                }

                // Only the first page sets the empty state and subtitle, because MaxSize describes
                // the whole list. MaxSize stands in for the count before filtering.
                if (start == 0)
                {
                    ShowEmptyPageIfListEmpty(result.MaxSize, viewModels.Count());

                    PageSubtitle = result.MaxSize > 0 ? Microsoft.Xbox.Samples.Video.Common.Helpers.CountHelper.ToFormattedItemString(result.MaxSize) : string.Empty;
                }

                // Loading is cleared before ItemsLoaded is raised, so handlers already see
                // IsRequestDataInProgress as false.
                this._SetLoadingInProgress(false);

                this.BroadCastItemsLoadedEvent();
            });
        }
        /// <summary>
        /// Tags items "List:1", "List:2", and so on, in order. Non-Alnebex items are skipped and use
        /// no number. Each paged call restarts at 1, while load-all numbers the whole unfiltered
        /// list once. The page's own hook runs after tagging.
        /// </summary>
        private void ProcessItemViewModelsBeforeRender(List<Microsoft.Xbox.Samples.Video.UI.CoreViewModel> vms)
        {
            var count = 1;
            foreach (var vm in vms)
            {
                var alnebexItem = vm as ZalsaTia.UI.SharedItemViews.AlnebexItemViewModel;
                if (alnebexItem != null) { alnebexItem.AnalyticsInfo = "List:" + count++; }
            }
            if (_longListPageData.ProcessItemViewModels != null)
            {
                vms.ForEach(vm => { _longListPageData.ProcessItemViewModels(vm); });
            }
        }
        /// <summary>
        /// Filters the and sorts.
        /// </summary>
        /// <param name="onResult">The on result.</param>
        private void _ApplyFilterAndSort(Action<object, bool> onResult)
        {
            var vms = this._longListPageData.List as IEnumerable<Microsoft.Xbox.Samples.Video.UI.CoreViewModel>;
            // The count before filtering is what separates "no items at all" from "the filter hid
            // everything".
            var countBeforeFiltered = vms.Count();


            // With no selection, the local pass uses the All filter and Date sort. Their labels
            // are empty because they are never shown.
            ViewModelListFilterAndSortHelper.FilterAndSortContent(
                SelectedFilter ?? new Models.LabelValueItem("", SeldaRel.EFilterType.All),
                SelectedSort ?? new Models.LabelValueItem("", SeldaRel.ESortType.Default),
                vms.ToList(),
                (filteredSortedVms) =>
                {
                    BeginInvoke(() =>
                    {
                        // Local filtering always delivers the whole result at once, so it is
                        // always flagged as the last chunk.
                        onResult(filteredSortedVms, true);
                        ShowEmptyPageIfListEmpty(countBeforeFiltered, filteredSortedVms.Count);

                        // Max size follows the filtered count. For example, 30 cached items with 5
                        // matching give 5, and a subtitle for 5.
                        PagedListMaxSize = filteredSortedVms.Count;
                        PageSubtitle = filteredSortedVms.Count > 0 ? Microsoft.Xbox.Samples.Video.Common.Helpers.CountHelper.ToFormattedItemString(filteredSortedVms.Count) : string.Empty;

                        this._SetLoadingInProgress(false);

                        BroadCastItemsLoadedEvent();
                    });
                });
        }

        /// <summary>
        /// Trigger the "items loaded" event.
        /// </summary>
        private void BroadCastItemsLoadedEvent()
        {
            if (_itemLoadedEventHandler != null)
            {
                _itemLoadedEventHandler(this, null);
            }
        }
        /// <summary>
        /// Populates the filter options.
        /// </summary>
        private void _PopulateFilterOptions()
        {
            // Filtering counts as available when options exist or a provider will supply them,
            // even before the provider answers.
            bool valueSet = true;
            var options = this._longListPageData.FilterOptions;

            if (options != null && options.Count > 0)
            {
                _SetFirstFilterOptionAsSelected(options);
            }
            else if (this._longListPageData.FilterOptionProvider != null)
            {
                // The provider answers asynchronously, so the selection is made later in
                // _OnGetFilterOptionsCompleted.
                this._longListPageData.FilterOptionProvider(this._OnGetFilterOptionsCompleted);
            }
            else
            {
                valueSet = false;
            }

            this.IsFilterAvailable = valueSet;
        }

        /// <summary>
        /// Populates the sort options.
        /// </summary>
        private void _PopulateSortOptions()
        {
            bool valueSet = true;
            var options = this._longListPageData.SortOptions;
            if (options != null && options.Count > 0)
            {
                _SetFirstSortOptionAsSelected(options);
            }
            else if (this._longListPageData.SortOptionProvider != null)
            {
                this._longListPageData.SortOptionProvider(this._OnGetSortOptionsCompleted);
            }
            else
            {
                valueSet = false;
            }

            this.IsSortAvailable = valueSet;
        }

        /// <summary>
        /// Called when [get filter options completed].
        /// </summary>
        /// <param name="filterOptions">The filter options.</param>
        private void _OnGetFilterOptionsCompleted(List<Models.LabelValueItem> filterOptions)
        {
            BeginInvoke(() =>
            {
                // A page disposed while the options were loading drops them.
                if (this._longListPageData == null)
                {
                    return;
                }

                // Fetched options are cached on the page data, so FilterCommand and later visits
                // can use them without the provider.
                this._longListPageData.FilterOptions = filterOptions;
                this._SetFirstFilterOptionAsSelected(filterOptions);
            });
        }

        /// <summary>
        /// Sets the first filter option as selected.
        /// </summary>
        /// <param name="filterOptions">The filter options.</param>
        private void _SetFirstFilterOptionAsSelected(List<Models.LabelValueItem> filterOptions)
        {
            // A current selection is kept when its Value is still among the options; otherwise the
            // first option is used. Matching is by Value, not by reference.
            if (this.SelectedFilter == null || !filterOptions.Select(s => s.Value).Contains(this.SelectedFilter.Value))
            {
                this.SelectedFilter = filterOptions[0];
            }
        }

        /// <summary>
        /// Called when [get sort options completed].
        /// </summary>
        /// <param name="sortOptions">The sort options.</param>
        private void _OnGetSortOptionsCompleted(List<Models.LabelValueItem> sortOptions)
        {
            BeginInvoke(() =>
            {
                if (this._longListPageData == null)
                {
                    return;
                }

                this._longListPageData.SortOptions = sortOptions;
                this._SetFirstSortOptionAsSelected(sortOptions);
            });
        }

        /// <summary>
        /// Sets the first sort option as selected.
        /// </summary>
        /// <param name="sortOptions">The sort options.</param>
        private void _SetFirstSortOptionAsSelected(List<Models.LabelValueItem> sortOptions)
        {
            if (this.SelectedSort == null || !sortOptions.Select(s => s.Value).Contains(this.SelectedSort.Value))
            {
                // DefaultSortIndex is used only in the range 1 to Count - 1. With 3 options and
                // DefaultSortIndex 5, or 0, the first option is picked.
                int index = (this._longListPageData.DefaultSortIndex > 0 && this._longListPageData.DefaultSortIndex < sortOptions.Count) ? this._longListPageData.DefaultSortIndex : 0;
                this.SelectedSort = sortOptions[index];
            }
        }

        /// <summary>
        /// Shows the empty page if list empty.
        /// </summary>
        /// <param name="beforeFilter">The before filter.</param>
        /// <param name="afterFilter">The after filter.</param>
        protected virtual void ShowEmptyPageIfListEmpty(int beforeFilter, int afterFilter)
        {
            // If afterFilter is zero
            if (afterFilter == 0)
            {
                // Both empty cases share one visual state and differ only in the message key.
                base.CurrentVisualStateName = MoreOverflowViewModel._resultEmptyStateName;
                if (beforeFilter == 0)
                {   
                    // No item at all
                    EmptyPageMessageKey = this._longListPageData == null ? "EmptyPageMessage" : this._longListPageData.EmptyPageMessageKey;
                }
                else
                {   // No item after filter but there are some item
                    EmptyPageMessageKey = "FilterReturnsNoResultsLabel";
                }
            }
            else
            {
                base.CurrentVisualStateName = MoreOverflowViewModel._resultNotEmptyStateName;   
            }
        }

        /// <summary>
        /// Gets a value indicating whether the filter button is available.
        /// </summary>
        public bool IsFilterAvailable
        {
            get { return this._isFilterAvailable; }
            set
            {
                this._isFilterAvailable = value;
                RaisePropertyChanged("IsFilterAvailable");
            }
        }
        /// <summary>
        /// Gets a value indicating whether the sort button is available.
        /// </summary>
        public bool IsSortAvailable
        {
            get { return this._isSortAvailable; }
            set
            {
                this._isSortAvailable = value;
                RaisePropertyChanged("IsSortAvailable");
            }
        }
        /// <summary>
        /// Gets or sets the page header.
        /// </summary>
        /// <value>The page header.</value>
        public string PageHeader
        {
            get { return this._pageHeader; }
            set
            {
                this._pageHeader = value;
                RaisePropertyChanged("PageHeader");
            }
        }
        /// <summary>
        /// Gets or sets the selected filter.
        /// </summary>
        /// <value>The filter.</value>
        public ZalsaTia.Models.LabelValueItem SelectedFilter
        {
            get { return this._selectedFilter; }
            set
            {
                // The comparison is by reference, so a restored item equal in value but a
                // different instance still replaces the old one and raises the change.
                if (this._selectedFilter != value)
                {
                    this._selectedFilter = value;
                    RaisePropertyChanged("SelectedFilter");
                }
            }
        }
        /// <summary>
        /// Gets the filter command.
        /// </summary>
        /// <value>The filter command.</value>
        public ICommand FilterCommand
        {
            get
            {
                // Each get builds a new command that reads FilterOptions when it runs, so options
                // fetched later are picked up.
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    ZalsaTia.UI.OptionSelector.OptionSelectorData optionSelectorData = new ZalsaTia.UI.OptionSelector.OptionSelectorData()
                    {
                        Options = this._longListPageData.FilterOptions,
                        Title = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("OptionTitleFilter"),
                        NotificationCallback = this._OnFilterOptionsCallback
                    };

                    this.MessengerInstance.Send<Microsoft.Xbox.Samples.Video.Services.Messages.NavigateToMessage>(
                        new Microsoft.Xbox.Samples.Video.Services.Messages.NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.OptionSelectorPage, optionSelectorData));
                });
            }
        }
        /// <summary>
        /// Called when [filter options callback].
        /// </summary>
        /// <param name="filter">The filter.</param>
        private void _OnFilterOptionsCallback(Models.LabelValueItem filter)
        {
            // A different selection instance counts as a change even when its Value is the same.
            if (this.SelectedFilter != filter)
            {
                this.SelectedFilter = filter;
                // Saves only the selection. Cached items, max size and selected index are left out
                // because they no longer match the new choice.
                this.SaveToPagedListService(true);
            }
        }

        /// <summary>
        /// Gets or sets the selected sort.
        /// </summary>
        /// <value>The sort options.</value>
        public ZalsaTia.Models.LabelValueItem SelectedSort
        {
            get { return this._selectedSort; }
            set
            {
                if (this._selectedSort != value)
                {
                    this._selectedSort = value;
                    RaisePropertyChanged("SelectedSort");
                }
            }
        }

        /// <summary>
        /// Gets the sort command.
        /// </summary>
        /// <value>The sort command.</value>
        public ICommand SortCommand
        {
            get
            {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() =>
                {
                    ZalsaTia.UI.OptionSelector.OptionSelectorData optionSelectorData = new ZalsaTia.UI.OptionSelector.OptionSelectorData()
                    {
                        Options = this._longListPageData.SortOptions,
                        Title = Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey("OptionTitleSort"),
                        NotificationCallback = this._OnSortOptionsCallback
                    };

                    this.MessengerInstance.Send<Microsoft.Xbox.Samples.Video.Services.Messages.NavigateToMessage>(
                        new Microsoft.Xbox.Samples.Video.Services.Messages.NavigateToMessage(Microsoft.Xbox.Samples.Video.Services.Messages.Pages.OptionSelectorPage, optionSelectorData));
                });
            }
        }

        /// <summary>
        /// Called when [sort options callback].
        /// </summary>
        /// <param name="sort">The sort.</param>
        private void _OnSortOptionsCallback(Models.LabelValueItem sort)
        {
            if (this.SelectedSort != sort)
            {
                this.SelectedSort = sort;
                this.SaveToPagedListService(true);
            }
        }

        /// <summary>
        /// Dispose the model
        /// </summary>
        public override void DisposeModel()
        {
            // Clearing the page data makes any later LoadItems return at once, and any later
            // empty-state check use the generic message.
            base.DisposeModel();
            if (_longListPageData != null)
            {
                this._longListPageData.List = null;
                this._longListPageData.LoadAllDataProvider = null;
                this._longListPageData.LoadPagedDataProvider = null;
                _longListPageData = null;
            }
        }

        /// <summary>
        /// Gets or sets the empty page message.
        /// </summary>
        /// <value>the empty page message.</value>
        public string EmptyPageMessageKey
        {
            get { return this.emptyPageMessageKey; }
            set
            {
                this.emptyPageMessageKey = value;
                RaisePropertyChanged("EmptyPageMessageKey");
            }
        }

        #region State (Filter and Sort) implementation

        /// <summary>
        /// Retrieves the selected filter and sort from the paged list service.
        /// </summary>
        private void RetrieveFilterAndSortOptionFromPagedListService()
        {
            // With nothing saved for the key, both selections stay as they are and the option
            // lists pick defaults.
            var listData = this.PagedListDataService.RetrievePagedListData(this.PagedListKey);
            if (listData != null)
            {
                // A saved value that is not a LabelValueItem restores as null.
                this.SelectedFilter = listData.selectedFilter as ZalsaTia.Models.LabelValueItem;
                this.SelectedSort = listData.selectedSort as ZalsaTia.Models.LabelValueItem;
            }
        }

        /// <summary>
        /// Saves to the paged list service.
        /// </summary>
        /// <param name="isReloadAllDataNeeded">if set to <c>true</c> [is reload all data needed].</param>
        private void SaveToPagedListService(bool isReloadAllDataNeeded)
        {
            var listData = new Microsoft.Xbox.Samples.Video.Services.PagedListDataItem();
            listData.listPageContentData = this.PagedListDataItemExtraData;
            listData.selectedFilter = this.SelectedFilter;
            listData.selectedSort = this.SelectedSort;

            // Items and max size are saved only when returning without a reload and the data is
            // not volatile. Volatile lists always reload.
            if (!isReloadAllDataNeeded && !this.IsDataVolatile)
            {
                listData.pagedListDataItems = SeldaRel.Helpers.CollectionHelper.DeepCopy(this.PagedList.DataItems);
                listData.maxSize = this.PagedListMaxSize;
            }

            // The selected index is kept whenever no reload is needed, even for volatile data.
            if (!isReloadAllDataNeeded)
            {
                listData.indexSelected = this.PagedList.SelectedIndex;
            }

            this.PagedListDataService.SavePagedListData(this.PagedListKey, listData);
        }

        /// <summary>
        /// Gets the paged list data item extra data.
        /// </summary>
        /// <value>The paged list data item extra data.</value>
        protected virtual object PagedListDataItemExtraData
        {
            // Subclasses can override this to store something other than the page data with the
            // saved state.
            get { return Data; }
        }

        /// <summary>
        /// Removes from paged list service.
        /// </summary>
        private void RemoveFromPagedListService()
        {
            this.PagedListDataService.RemovePagedListData(this.PagedListKey);
        }
        #endregion

        #region Overridden view model methods

        /// <summary>
        /// Called when [navigated from].
        /// </summary>
        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // A disposed page is left for good, so its saved state is removed. Otherwise state is
            // kept for the return visit.
            if (this.IsDisposed)
            {
                this.RemoveFromPagedListService();
            }
            else
            {
                // PagedList must be set by now, because saving without a reload reads its items
                // and SelectedIndex.
                this.SaveToPagedListService(false);
            }
        }
        #endregion

        #region Fields

        /// <summary>
        /// The empty page message key
        /// </summary>
        private string emptyPageMessageKey = string.Empty;

        /// <summary>
        /// The paged list
        /// </summary>
        public ZalsaTia.Controls.List.PagedList PagedList = null;
        /// <summary>
        /// The paged list start index
        /// </summary>
        public int PagedListStartIndex = 0;
        /// <summary>
        /// The paged list selected index
        /// </summary>
        public int PagedListSelectedIndex = 0;
        /// <summary>
        /// The paged list maximum size
        /// </summary>
        public int PagedListMaxSize = 0;
        /// <summary>
        /// The is disposed flag
        /// </summary>
        public bool IsDisposed = false;

        /// <summary>
        /// The is filter available
        /// </summary>
        private bool _isFilterAvailable;
        /// <summary>
        /// The is sort available
        /// </summary>
        private bool _isSortAvailable;
        /// <summary>
        /// The page header
        /// </summary>
        private string _pageHeader;
        /// <summary>
        /// The filter
        /// </summary>
        private ZalsaTia.Models.LabelValueItem _selectedFilter = null;
        /// <summary>
        /// The sort
        /// </summary>
        private ZalsaTia.Models.LabelValueItem _selectedSort = null;
        #endregion
    }
}
