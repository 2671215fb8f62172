/*
 * Backs the search page, which is built on a paged list. OnDataSet makes this class the list's
 * loader, takes the query from the paged-list cache or from SearchData, and listens for
 * navigation. Every edit to SearchQuery stops a two-second DispatcherTimer and, once
 * initialisation is over, starts it again, so only a pause in typing reaches Timer_Tick.
 * Timer_Tick reloads the list if the query has at least three characters. The list then calls
 * LoadPagedSortAndFilterItems, which returns an empty result for queries without a letter or
 * digit, and otherwise queries the provider and sends an analytics message. On the first
 * navigation after OnDataSet, a usable query is saved to search history.
 */
using System;
using System.Windows;
using System.Windows.Input;

using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Services.Navigation;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Services;

using SeldaRel;
using ZalsaTia.Models.Video;
using ZalsaTia.Services.Interfaces;
using ZalsaTia.Controls.List;
using ZalsaTia.Models;
using ZalsaTia.Controls.Vui;
using ZalsaTia.Helpers;
using ZalsaTia.UI.MoreOverflow;
using ZalsaTia.Services.Messages;
using ZalsaTia.Services;

namespace ZalsaTia.UI.Search {
    public class SearchViewModel : MoreOverflowViewModel {
        /// <summary>
        /// Only Timer_Tick checks this length; LoadPagedSortAndFilterItems itself accepts shorter
        /// queries that contain a letter or digit.
        /// </summary>
        private const int MIN_SEARCH_QUERY_LENGTH = 3;

        private string searchQuery = string.Empty;
        /// <summary>
        /// Created in the constructor and set to null in DisposeModel, so it is unusable after
        /// disposal.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer timer;
        /// <summary>
        /// Mirrors whether the timer is running, because the IsThrottleActive setter starts or
        /// stops it.
        /// </summary>
        private bool throttleActive;
        private bool searchInProgress;
        /// <summary>
        /// True only while OnDataSet runs.
        /// </summary>
        private bool initializing;
        private bool isResultEmpty;
        private bool isRuneOpen;

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public IAlnebexMediaDataProvider MediaDataProvider { get; set; }

        /// <summary>
        /// Set before the provider call and cleared in its callback; no change notification is
        /// raised.
        /// </summary>
        public bool SearchInProgress {
            get {
                return searchInProgress;
            }
        }

        public bool IsThrottleActive {
            get { return throttleActive; }
            // Callers set false before true, so each arming starts a fresh two-second wait.
            set {
                throttleActive = value;

                if (throttleActive)
                {
                    timer.Start();
                }
                else
                {
                    timer.Stop();
                }
            }
        }

        private TimeSpan TimerInterval
        {
            get { return TimeSpan.FromSeconds(2); }
        }

        /// <summary>
        /// Every assignment triggers SearchQueryChanged, even when the value is the same.
        /// </summary>
        public string SearchQuery
        {
            get { return searchQuery; }
            set
            {
                searchQuery = value;
                RaisePropertyChanged("SearchQuery");

                SearchQueryChanged();
            }
        }
               
        /// <summary>
        /// SearchQueryChanged calls Reset on this for an empty query, even during initialisation,
        /// so it has to be assigned before such a query is set.
        /// </summary>
        public PagedList SearchList { get; set; }

        [Microsoft.Xbox.Samples.Video.Common.DependencyInjection.Inject]
        public IAlnebexSearchHistoryDataRepository SearchHistoryDataRepository { get; set; }

        public SearchViewModel() {
            timer = new System.Windows.Threading.DispatcherTimer();
            // The tick handler is wired once here; later arming only changes the interval and
            // starts the timer.
            timer.Tick += Timer_Tick;
        }

        public override void OnDataSet() {
            // While this is set, assigning SearchQuery below does not arm the timer.
            initializing = true;

            IsLoading = false;
            IsResultEmpty = false;
            // searchData must be non-null: its hash code names the list data, and its QueryString
            // is used when nothing is cached.
            SearchData searchData = Data as SearchData;
            var listModel = new Models.LongListPageData(searchData.GetHashCode().ToString()) {
                FilterOptions = IoC.Get<IApplicationOptions>().SearchFilterOptions,
                LoadPagedDataProvider = LoadPagedSortAndFilterItems,
                MoreOverflowTitle = Localization.GetByLocalizationKey("search"),
                ProcessItemViewModels = vm =>
                {
                    // Film videos get a state without the show name; every other item, including
                    // non-video ones, gets AllInfoState.
                    var videoItem = vm as ZalsaTia.UI.SharedItemViews.Video.VideoItemViewModel;
                    ZalsaTia.Models.Video.AlnebexVideoModel video = null;

                    if (videoItem != null)
                    {
                        video = videoItem.VideoModel as ZalsaTia.Models.Video.AlnebexVideoModel;
                    }

                    if (video != null && video.VideoType == VideoType.Film)
                    {
                        vm.CurrentVisualStateName = "AllInfoExceptShowNameState";
                        return;
                    }

                    vm.CurrentVisualStateName = "AllInfoState";
                }
            };
            SetData(listModel);

            // A cached entry for PagedListKey takes precedence over the query passed in through
            // Data.
            PagedListDataItem returnPagedListDataItem = PagedListDataService.RetrievePagedListData(PagedListKey);
            if (returnPagedListDataItem != null)
            {
                SearchQuery = returnPagedListDataItem.listPageContentData.ToString();
            }
            else
            {
                SearchQuery = searchData.QueryString;
            }

            // The first search is the list's own load when the page is loaded (an empty list loads
            // itself); restored items are shown as they are without a new request.

            SetPageTitle();

            // Unregistering first means a repeated OnDataSet leaves only one handler; the true
            // flag also delivers messages derived from NavigatingMessage.
            MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);
            MessengerInstance.Register<NavigatingMessage>(this, true, OnNavigating);

            initializing = false;
        }

        /// <summary>
        /// Supplies the current query as the extra data the base class keeps with the list.
        /// </summary>
        protected override object PagedListDataItemExtraData {
            get {
                return SearchQuery;
            }
        }

        private void OnNavigating(NavigatingMessage message)
        {
            // Add to search history
            MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);

            // The handler removes itself first, so one registration adds at most one history
            // entry. Queries with no letter or digit, or with reserved voice grammar, are not
            // stored.
            if (!IsBadSearchQuery(searchQuery) && !VuiUtils.ContainsReservedGrammar(searchQuery))
            {
                SearchHistoryDataRepository.AddSearchHistory(searchQuery);
            }
        }

        private void SearchQueryChanged() {
            // Stopping first cancels any pending search, so each keystroke restarts the two-second
            // wait.
            IsThrottleActive = false;

            // Clearing the query resets the list, title and subtitle at once, without waiting for
            // the timer.
            if (string.IsNullOrEmpty(SearchQuery)) {
                IsResultEmpty = false;
                SetPageTitle();
                SearchList.Reset();
                this.PageSubtitle = "";
                return;
            }
            
            // During OnDataSet the timer is not armed; the list's own load performs the first
            // search.
            if (!initializing) {
                timer.Interval = TimerInterval;
                IsThrottleActive = true;
            }
        }

        private void SetPageTitle() {
            // An empty query gives an empty header; otherwise the query goes into the localized
            // title format.
            PageHeader = (string.IsNullOrEmpty(SearchQuery)) ? String.Empty :
                Microsoft.Xbox.Samples.Video.Common.Resources.Localization.Format(@"SearchTitleFormat", SearchQuery);
        }

        /// <summary>
        /// The timer stops itself, so one arming yields one tick. Example: "ab" only updates the
        /// title, while "abc" also reloads the list.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e) {
            IsResultEmpty = false;
            IsThrottleActive = false;
            SetPageTitle();

            if (SearchQuery.Length >= MIN_SEARCH_QUERY_LENGTH) {
                SearchList.ReloadItems();
            }
        }

        protected override void ShowEmptyPageIfListEmpty(int beforeFilter, int afterFilter) {
            // The empty-results state depends only on the filtered count: 0 shows it, and 1 or
            // more hides it.
            IsResultEmpty = afterFilter < 1;
        }

        public bool IsResultEmpty {
            get { return isResultEmpty; }
            set {
                isResultEmpty = value;
                RaisePropertyChanged("IsResultEmpty");
            }
        }

        public bool IsRuneOpen
        {
            get { return isRuneOpen; }
            set
            {
                isRuneOpen = value;
                RaisePropertyChanged("IsRuneOpen");
            }
        }

        public override NavigationItemType LegendType
        {
            get { return NavigationItemType.SearchVideoListPage; }
        }

        public ICommand GoBackCommand {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => {
                    MessengerInstance.Send(new NavigateBackMessage());
                });
            }
        }

        public ICommand GoHomeCommand {
            get {
                return new GalaSoft.MvvmLight.Command.RelayCommand(() => {
                    MessengerInstance.Send(new NavigateToMessage(Pages.VodLandingPage));
                });
            }
        }

        /// <summary>
        /// Called by the paged list with the page range and the chosen filter. The list is answered
        /// only through onSuccessCallback, either at once or when the provider returns.
        /// </summary>
        public void LoadPagedSortAndFilterItems(int startIndex, int size, LoadOptions options, Action<MediaModelCollection> onSuccessCallback)
        {
            if (IsBadSearchQuery(SearchQuery))
            {
                // Example: "   " or "!!" is answered with an empty collection and never reaches
                // the provider.
                onSuccessCallback(new MediaModelCollection(0));
                return;
            }

            searchInProgress = true;
            MediaDataProvider.GetSearchItems(SearchQuery, 
                                             startIndex, 
                                             size,
                                             (EFilterType)options.Filter.Value,
                                            (mediaModelCollection)=>{
                                                                        searchInProgress = false;
                                                                        onSuccessCallback(mediaModelCollection);
                                            },
                                             null);

            // Sent when the request is made, not when results arrive, so every page request
            // counts.
            Messenger.Default.Send(new AnalyticsSearchRequestMessage { Query = SearchQuery });
        }

        /// <summary>
        /// A query passes only if it contains at least one letter or digit: "a b" passes, while "
        /// " or "--" fail, and null or empty fail at once.
        /// </summary>
        private bool IsBadSearchQuery(string searchQuery)
        {
            bool badQuery = true;
            
            if (!string.IsNullOrEmpty(searchQuery) && !searchQuery.Replace(" ", "").Equals(string.Empty))
            {
                foreach (char q in searchQuery)
                {
                    if (char.IsLetterOrDigit(q))
                    {
                        badQuery = false;
                        break;
                    }
                }
            }
            return badQuery;
        }

        /// <summary>
        /// Stops and drops the timer so no tick fires after disposal, and removes the navigation
        /// handler in case no navigation happened.
        /// </summary>
        public override void DisposeModel() {
            base.DisposeModel();

            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            SearchList = null;
            MessengerInstance.Unregister<NavigatingMessage>(this, OnNavigating);
        }
    }
}
