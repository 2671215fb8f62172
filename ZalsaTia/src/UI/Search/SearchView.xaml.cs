/*
 * Code-behind for a search page that pairs a rune control with a paged result list, keeping their
 * open state, focus and Y-button legend in step with the SearchViewModel. The constructor wires
 * input and lifecycle handlers, hands the list to the view model and mirrors RuneControl.IsOpen
 * into IsRuneOpen through a dependency-property listener. On load the view restores saved
 * paged-list data, then reloads, retries or reuses the results. Each ItemsLoaded event moves focus
 * to the list, or to the filter or sort button. Unload detaches ItemsLoaded, and DisposeView
 * closes the rune and marks the view model disposed.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Common.Resources;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.Services;
using ZalsaTia.Helpers;
using Microsoft.Xbox.Controls;

namespace ZalsaTia.UI.Search
{
    public partial class SearchView
    {
        public SearchView()
        {
            InitializeComponent();

            GamePadButtonDown += OnGamePadButtonDown;
            TopBar.SearchButtonClick += OnSearchButtonClick;
            RuneControl.Closed += OnRuneControlClosed;

            // Loaded and Unloaded are a matched pair: one subscribes to the view model's
            // ItemsLoaded event and the other removes that subscription.
            Loaded += OnSearchViewLoaded;
            Unloaded += OnSearchViewUnloaded;

            (ViewModel as SearchViewModel).SearchList = GetPagedList();

            // Fires on every change of RuneControl.IsOpen, whether it comes from the Start button,
            // the search button, loading or DisposeView, so IsRuneOpen follows all of them.
            AlnebexListenToDependencyPropertyChange.RegisterForNotification("IsOpen", RuneControl, delegate(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                (ViewModel as SearchViewModel).IsRuneOpen = RuneControl.IsOpen;
            });
        }

        private void OnSearchViewLoaded(object sender, RoutedEventArgs e)
        {
            SearchViewModel svm = ViewModel as SearchViewModel;

            if (svm == null)
            {
                
                return;
            }
            // Subscribed on each load and removed on unload, so returning to the view does not
            // stack handlers.
            svm.ItemsLoaded += viewModel_ItemsLoaded;
            
            PagedListDataItem curPagedListData = IoC.Get<IPagedListDataService>().RetrievePagedListData(svm.PagedListKey);
            var pagedList = GetPagedList();

            // When saved data exists for this key, the rune starts closed.
            if (curPagedListData != null)
            {
                RuneControl.IsOpen = false;
            }
            if (curPagedListData != null && curPagedListData.pagedListDataItems != null)
            {
                // Refills the list with the saved items and the saved total size before deciding
                // whether to load more.
                pagedList.RestorePagedList(curPagedListData.pagedListDataItems as System.Collections.IList, curPagedListData.maxSize);
            }
            // Checked in priority order: a search marked in progress with an empty list reloads, a
            // request still in flight retries, and otherwise the restored items are shown
            // directly.
            if (ShouldReloadData(svm))
            {
                pagedList.ReloadItems();
            }
            else if (svm.IsRequestDataInProgress)
            {
                pagedList.RetryLoading();
            }
            else if (pagedList.Items.Count > 0)
            {
                svm.IsLoading = false;
                svm.PagedListMaxSize = curPagedListData.maxSize;
                svm.PageSubtitle = CountHelper.ToFormattedItemString(curPagedListData.maxSize);
                // A null sender makes viewModel_ItemsLoaded refocus the list even if the list
                // already holds focus.
                viewModel_ItemsLoaded(null, null);
            }

            svm.PagedList = pagedList;
        }

        void viewModel_ItemsLoaded(object sender, EventArgs e)
        {
            // The focus work runs later on the UI thread, after the current handler returns.
            Dispatcher.BeginInvoke(() =>
            {
                var pagedList = GetPagedList();
                // While the rune is open, focus is left with it.
                if (RuneControl.IsOpen)
                {
                    return;
                }
                if (pagedList.Items.Count > 0)
                {
                    // Focus moves when the list does not already contain it, or when called from
                    // load with a null sender.
                    if (!FocusHelper.ContainsFocus(pagedList) || sender == null)
                    {
                        var svm = ViewModel as SearchViewModel;
                        if (svm != null)
                        {
                            PagedListDataItem curPagedListData = svm.PagedListDataService.RetrievePagedListData(svm.PagedListKey);
                            // Only a saved index above 0 is applied: an indexSelected of 5 is set
                            // before FocusOn, and 0 is skipped.
                            if (curPagedListData != null && curPagedListData.pagedListDataItems != null && curPagedListData.indexSelected > 0)
                            {
                                GamePadFocusManager.SetFocusIndex(pagedList, curPagedListData.indexSelected);
                            }
                        }
                        GamePadFocusManager.FocusOn(pagedList);
                    }
                }
                else
                {
                    // With no items, focus goes to the filter button if it is visible, otherwise
                    // to the sort button; if neither is visible, focus is left unchanged.
                    if (FilterButton.Visibility == Visibility.Visible)
                    {
                        GamePadFocusManager.FocusOn(FilterButton);
                    }
                    else if (SortButton.Visibility == Visibility.Visible)
                    {
                        GamePadFocusManager.FocusOn(SortButton);
                    }
                }
            });
        }

        private void OnSearchViewUnloaded(object sender, EventArgs e)
        {
            SearchViewModel svm = ViewModel as SearchViewModel;
            if (svm != null)
            {
                svm.ItemsLoaded -= viewModel_ItemsLoaded;
            }
        }

        private bool ShouldReloadData(SearchViewModel vm)
        {
            // True only when a search is in progress and the list is still empty; a list restored
            // with items is shown as it is.
            return (vm.SearchInProgress && GetPagedList().Items.Count == 0);
        }

        private void OnGamePadButtonDown(object sender, GamePadButtonEventArgs e)
        {
            if (e.Button == GamePadButton.Start)
            {
                // Start toggles the rune. Focus goes to the rune when it opens and back to the
                // list when it closes, and the event is marked handled in both cases.
                RuneControl.IsOpen = !RuneControl.IsOpen;

                if (RuneControl.IsOpen)
                {
                    RuneControl.Focus();
                    e.Handled = true;
                }
                else
                {
                    GetPagedList().Focus();
                    e.Handled = true;
                }
            }
        }

        private void OnSearchButtonClick(object sender, RoutedEventArgs e)
        {
            RuneControl.IsOpen = true;
        }

        private void OnRuneControlClosed(object sender, EventArgs e)
        {
            var focused = FocusManager.GetFocusedElement() as DependencyObject;
            if (focused != null)
            {
                // Focus is moved only when the focused element sits inside a Rune, so closing does
                // not pull focus from elsewhere in the page.
                Rune rune = VisualTreeQueryHelper.FindParentOfType<Rune>(focused);
                if (rune != null)
                {
                    var list = GetPagedList();
                    // Empty search text sends focus to the filter button, then the sort button,
                    // then the list, whichever is visible first; any text sends focus to the list.
                    if (string.IsNullOrEmpty(RuneControl.Text))
                    {
                        if (FilterButton.Visibility == Visibility.Visible)
                        {
                            FilterButton.Focus();
                        }
                        else if (SortButton.Visibility == Visibility.Visible)
                        {
                            SortButton.Focus();
                        }
                        else
                        {
                            list.Focus();
                        }
                    }
                    else
                    {
                        list.Focus();
                    }
                }
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            // The Y-button legend shows the close text while the rune is open and the search text
            // otherwise; it is refreshed whenever this view gets focus.
            UpdateLegendText();
        }

        private void UpdateLegendText()
        {
            string key = RuneControl.IsOpen ? "LegendClose" : "LegendSearch";
            Legend.SetYButtonText(Application.Current.RootVisual, Microsoft.Xbox.Samples.Video.Common.Resources.Localization.GetByLocalizationKey(key));
        }

        public override ZalsaTia.Controls.List.PagedList GetPagedList()
        {
            return SearchList;
        }

        public override void DisposeView()
        {
            // Closing the rune first means its IsOpen change, and the IsRuneOpen update it
            // triggers, happen before IsDisposed is set.
            RuneControl.IsOpen = false;
            base.DisposeView();
            SearchViewModel svm = ViewModel as SearchViewModel;
            if (svm != null)
            {
                svm.IsDisposed = true;
            }
        }
    }
}
