namespace ALTEVEL.Xbox.UI.AESearch
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using ZalsaTia.Services;
    using ZalsaTia.Services.Interfaces;
    using ZalsaTia.Services.Messages;
    using GalaSoft.MvvmLight.Command;
    using Microsoft.Xbox.Samples.Video.Common;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Common.Resources;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services.Messages;
    using Microsoft.Xbox.Samples.Video.UI;

    /// <summary>
    /// View model that represents the ALTEVEL search page
    /// </summary>
    public class AESearchViewModel : AECoreViewModel
    {
        /// <summary>
        /// Back storage for aeSearchItemViewModels.
        /// </summary>
        private List<AESearchItemViewModel> aeSearchItemViewModels;

        /// <summary>
        /// Gets or sets searchHistoryDataRepository for removing deleted series items from history
        /// </summary>
        [Inject]
        public IAlnebexSearchHistoryDataRepository SearchHistoryDataRepository { get; set; }

        /// <summary>
        /// Gets the command for Navigating the application to the search page with a blank search query.
        /// </summary>
        public ICommand DisplaySearchCommand
        {
            get
            {
                return new RelayCommand(() =>
                {
                    this.MessengerInstance.Send<NavigateToMessage>(new NavigateToMessage(Pages.SearchPage, new SearchData(string.Empty)));
                }

                );
            }
        }

        /// <summary>
        /// Gets or sets a list of recent search item view models.
        /// </summary>
        public List<AESearchItemViewModel> AESearchItemViewModels
        {
            get
            {
                return this.aeSearchItemViewModels;
            }

            set
            {
                this.aeSearchItemViewModels = value;
                // Voice labels are given out again on every assignment, so the reserved grammar
                // indexes always follow the list order starting at zero, with the clear-history
                // item first.
                this.FixVuiForReservedGrammar();
                this.RaisePropertyChanged("AESearchItemViewModels");
            }
        }

        /// <summary>
        /// Updates the visualStates for reserved grammar items
        /// </summary>
        private void FixVuiForReservedGrammar()
        {
            //// use index to ensure correct reserved grammar
            if (this.aeSearchItemViewModels != null && this.aeSearchItemViewModels.Count > 0)
            {
                int countIndex = 0;
                foreach (AESearchItemViewModel item in this.aeSearchItemViewModels)
                {
                    // Each item gets the VuiItem phrase with its position, for example the third
                    // item is formatted with index 2.
                    item.SearchVUI = Localization.Format("VuiItem", countIndex++);
                }
            }
        }

        /// <summary>
        /// Called when the view model is set to a view.
        /// </summary>
        public override void OnDataSet()
        {
            base.OnDataSet();

            // Update the recent searches
            this.UpdateSearchHistory();

            // Listen for clear history events
            this.MessengerInstance.Unregister<SearchHistoryClearedMessage>(this, this.OnSearchHistoryCleared);
            // Unregister-then-register keeps a single subscription even when OnDataSet runs more
            // than once without navigating away.
            this.MessengerInstance.Register<SearchHistoryClearedMessage>(this, this.OnSearchHistoryCleared);
            this.MessengerInstance.Unregister<UserModelLoadedMessage>(this, this.OnUserModelLoaded);
            // The history is reloaded once the user model loads, because the first request may
            // have run before the user's history was available.
            this.MessengerInstance.Register<UserModelLoadedMessage>(this, this.OnUserModelLoaded);
        }

        /// <summary>
        /// Called when we are navigating away from the view.
        /// </summary>
        public override void OnNavigatedFrom()
        {
            base.OnNavigatedFrom();
            // Both subscriptions are dropped on leaving so hidden pages do not reload history;
            // OnDataSet registers them again when the page is shown.
            this.MessengerInstance.Unregister<SearchHistoryClearedMessage>(this, this.OnSearchHistoryCleared);
            this.MessengerInstance.Unregister<UserModelLoadedMessage>(this, this.OnUserModelLoaded);
        }

        /// <summary>
        /// Called when the search history has been cleared
        /// </summary>
        /// <param name="message">The empty search history message</param>
        private void OnSearchHistoryCleared(SearchHistoryClearedMessage message)
        {
            this.UpdateSearchHistory();
        }

        /// <summary>
        /// Called when the user model has been loaded
        /// </summary>
        /// <param name="message">The user model loaded message</param>
        private void OnUserModelLoaded(UserModelLoadedMessage message)
        {
            this.UpdateSearchHistory();
        }

        /// <summary>
        /// Updates the search history
        /// </summary>
        private void UpdateSearchHistory()
        {
            // The repository returns its result through a callback, so the list is built inside it
            // and posted to the UI queue.
            this.SearchHistoryDataRepository.GetSearchHistory((result) =>
            {
                // The update is posted at the end of the dispatcher queue so that work already
                // queued runs before the list is replaced.
                this.BeginInvokeAtEndOfQueue(() =>
                {
                    // A null or empty history collapses any items still shown and clears the list,
                    // so not even the clear-history entry appears.
                    if (result == null || (result != null && result.Count() == 0))
                    {
                        //// clear results
                        if (this.AESearchItemViewModels != null)
                        {
                            //// no results found set visibility to collapsed
                            foreach (AESearchItemViewModel viewModel in this.AESearchItemViewModels)
                            {
                                viewModel.SearchVisibility = Visibility.Collapsed;
                            }
                        }
                        // Assigning null through the property raises the change; the reserved
                        // grammar step skips a null list.
                        this.AESearchItemViewModels = null;
                        return;
                    }
                    else if (this.AESearchItemViewModels != null && result.Count() < this.AESearchItemViewModels.Count())
                    {
                        //// fewer results than before, collapse the existing items
                        foreach (AESearchItemViewModel viewModel in this.AESearchItemViewModels)
                        {
                            // When the history shrank, the old items are collapsed first so
                            // entries that are no longer in the history stop being shown before
                            // the new list is bound.
                            viewModel.SearchVisibility = Visibility.Collapsed;
                        }
                    }

                    //// Create view models for the history items
                    List<AESearchItemViewModel> viewModels = result.Select((v) =>
                    {
                        // Item view models come from the container so their injected dependencies
                        // are filled in; one item is made per history query.
                        AESearchItemViewModel viewModel = IoC.Get<AESearchItemViewModel>();
                        viewModel.SearchQuery = v;
                        viewModel.SearchVisibility = Visibility.Visible;
                        return viewModel;
                    }).ToList();

                    ClearSearchHistoryItemViewModel clearSearchHistoryViewModel = new ClearSearchHistoryItemViewModel();
                    clearSearchHistoryViewModel.SearchVisibility = Visibility.Visible;
                    // The clear-history entry always sits at index 0, ahead of the queries, so it
                    // receives voice index 0 and the queries start at 1.
                    viewModels.Insert(0, clearSearchHistoryViewModel);

                    this.AESearchItemViewModels = viewModels;
                });
            });
        }
    }
}
