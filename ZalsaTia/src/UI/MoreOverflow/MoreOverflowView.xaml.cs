/*
 * Code-behind for a paged list page that takes its view model from the IoC container when it is
 * built. On each load it restores list data saved under the view model's PagedListKey, then
 * reloads, retries or replays the loaded state, and finally hands its list to the view model.
 * Whenever the view model raises ItemsLoaded, focus moves on the dispatcher to the saved
 * selection, or to the filter, sort or hidden button when the list is empty. Unloading detaches
 * that handler, and DisposeView flags the view model as disposed.
 */
using ZalsaTia.Controls.List;
using Microsoft.Xbox.Samples.Video.Common.Helpers;
using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
using Microsoft.Xbox.Samples.Video.Controls.GamePad;
using Microsoft.Xbox.Samples.Video.UI;
using System;
using System.Windows;
using System.Windows.Controls;
using BackAction = Microsoft.Xbox.Samples.Video.Services.Navigation.BackAction;

namespace ZalsaTia.UI.MoreOverflow
{
    public partial class MoreOverflowView : PagedListView
    {
        public MoreOverflowView()
        {
            InitializeComponent();

            // assign the viewModel here instead of obscurely in navigation
            this.ViewModel = IoC.Get<MoreOverflowViewModel>();

            // The load handler subscribes to ItemsLoaded and the unload handler unsubscribes, so a
            // page that is unloaded and loaded again does not keep its earlier subscription.
            this.Loaded += new RoutedEventHandler(MoreOverflowView_Loaded);
            this.Unloaded += new RoutedEventHandler(MoreOverflowView_Unloaded);
        }

        /// <summary>
        /// Saved list data is restored only when the data is not volatile. Volatile data reloads
        /// the items the list still holds; an empty list loads itself when it is loaded. An
        /// in-progress request is retried.
        /// </summary>
        private void MoreOverflowView_Loaded(object sender, RoutedEventArgs e)
        {
            MoreOverflowViewModel viewModel = this.ViewModel as MoreOverflowViewModel;
            if (viewModel == null)
            {
                return;
            }

            viewModel.ItemsLoaded += viewModel_ItemsLoaded;

            var data = viewModel.PagedListDataService.RetrievePagedListData(viewModel.PagedListKey);
            var view = GetPagedList();
            // Saved items are restored only when the data is not volatile, so volatile data is not
            // put back from the saved copy.
            if (data != null && data.pagedListDataItems != null && !viewModel.IsDataVolatile)
            {
                view.RestorePagedList(data.pagedListDataItems as System.Collections.IList, data.maxSize);
            }

            // Order matters here. Volatile data with items reloads them, and an unfinished request
            // is retried. Otherwise a list that already holds items takes its count and subtitle
            // from the saved maxSize.
            if (viewModel.IsDataVolatile && view.Items.Count > 0)
            {
                view.ReloadItems();
            }
            else if (viewModel.IsRequestDataInProgress)
            {
                view.RetryLoading();
            }
            else if (view.Items.Count > 0)
            {
                viewModel.IsLoading = false;
                viewModel.PagedListMaxSize = data.maxSize;
                viewModel.PageSubtitle = CountHelper.ToFormattedItemString(data.maxSize);
                // Nothing will raise ItemsLoaded for items that are already present, so the
                // handler is called directly to set focus; it does not use its arguments.
                viewModel_ItemsLoaded(null, null);
            }

            // Set after the branches, so the view model gets this list once loading has been
            // restored, reloaded or retried.
            viewModel.PagedList = view;
        }

        private void viewModel_ItemsLoaded(object sender, EventArgs e)
        {
            // BeginInvoke runs the focus work on the view's UI thread, whichever thread raised
            // ItemsLoaded.
            this.Dispatcher.BeginInvoke(()=>
            {
                PagedList pagedList = this.GetPagedList();
                int itemCount = pagedList.Items.Count;

                // if there are items show them
                if (itemCount > 0)
                {
                    // When focus is already inside the list, the user's position is left alone.
                    if (!FocusHelper.ContainsFocus(pagedList))
                    {
                        MoreOverflowViewModel viewModel = this.ViewModel as MoreOverflowViewModel;
                        if(viewModel != null)
                        {
                            var data = viewModel.PagedListDataService.RetrievePagedListData(viewModel.PagedListKey);
                            if(data != null)
                            {
                                int indexSelected = data.indexSelected;
                                if (indexSelected > 0)
                                {
                                    // Clamps a saved index that is past the end: a saved 12 with
                                    // 10 items focuses index 9. A saved index of 0 is not set
                                    // explicitly.
                                    if (indexSelected >= itemCount)
                                    {
                                        indexSelected = itemCount - 1;
                                    }

                                    GamePadFocusManager.SetFocusIndex(pagedList, indexSelected);
                                }
                            }
                        }

                        GamePadFocusManager.FocusOn(pagedList);
                    }
                }
                // otherwise set focus on the filter options
                else
                {
                    // filter
                    if (FilterButton.Visibility == Visibility.Visible)
                    {
                        GamePadFocusManager.FocusOn(FilterButton);
                    }
                    // sort
                    else if (SortButton.Visibility == Visibility.Visible)
                    {
                        GamePadFocusManager.FocusOn(SortButton);
                    }
                    // if neither of the filter options are visible
                    // focus on a hidden button then make the remove the focus from the hidden button
                    // this prevents the users focus from ever going to the "Edit Profile" button in the master menu.
                    else
                    {
                        HiddenButton.IsEnabled = true;
                        GamePadFocusManager.FocusOn(HiddenButton);
                        HiddenButton.IsEnabled = false;
                    }
                }
            });
        }

        void MoreOverflowView_Unloaded(object sender, EventArgs e)
        {
            MoreOverflowViewModel viewModel = this.ViewModel as MoreOverflowViewModel;
            if (viewModel != null)
            {
                // Mirrors the subscription made on load, so the handler does not outlive the page.
                viewModel.ItemsLoaded -= viewModel_ItemsLoaded;
            }
        }

        public override PagedList GetPagedList()
        {
            return this.PagedList;
        }

        public override void DisposeView()
        {
            base.DisposeView();

            MoreOverflowViewModel viewModel = this.ViewModel as MoreOverflowViewModel;
            if(viewModel != null)
            {
                viewModel.IsDisposed = true;
            }
        }
    }
}
