using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xbox.Controls;
using GalaSoft.MvvmLight;
using Microsoft.Xbox.Samples.Video.Controls.List;

namespace ZalsaTia.Controls.List
{
    /// <summary>
    /// List that asks for more data as the viewer scrolls near the end, using ItemsLoadingNeeded
    /// when it has handlers, otherwise an ILoadItems data context.
    /// </summary>
    public class PagedList : PagedListBase
    {
        #region constants

        private const int NUMBER_OF_ITEMS_PER_REQUEST = 50;
        #endregion

        #region declarations

        private int numberOfLoads = 0;

        /// <summary>
        /// Below or equal to zero means not yet measured; it is taken from the first ItemsInView
        /// count after a reset.
        /// </summary>
        private int itemsPerPage = -1;

        //In order to not be trapped for a long load time we will load an extra page at the beginning in order to get a good data idea
        // Preserve this for last known count and total item
        protected bool loading = false;
        /// <summary>
        /// Set when a load is needed while one is running; the result or error handler then runs
        /// the check again, so at most one request is in flight.
        /// </summary>
        protected bool loadLater = false;
        protected bool allItemsLoaded = false;

        #endregion

        public event EventHandler<ItemsLoadingEventArgs> ItemsLoadingNeeded;
        public event EventHandler<ItemsLoadingErrorEventArgs> ItemsLoadingFailed;
        public event EventHandler<EventArgs> AllItemsLoaded;

        /// <summary>
        /// An ILoadItems data context overrides the default of 50 items per request.
        /// </summary>
        public int GetLongListItemsToLoadPerRequest()
        {
            int itemsToLoadPerRequest = NUMBER_OF_ITEMS_PER_REQUEST;
            if (DataContext is ILoadItems)
            {
                itemsToLoadPerRequest = (DataContext as ILoadItems).ItemsToLoadPerRequest;
            }

            return itemsToLoadPerRequest;
        }

        #region DependencyProperties

        #region DataItems

        public static readonly DependencyProperty DataItemsProperty = DependencyProperty.Register("DataItems", typeof(IList), typeof(PagedList),
                                                                                                  new PropertyMetadata(null,
                                                                                                                       OnDataItemsChanged));

        public IList DataItems
        {
            get { return (IList)GetValue(DataItemsProperty); }
            set { SetValue(DataItemsProperty, value); }
        }

        private static void OnDataItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            PagedList pagedList = d as PagedList;
            // Null is ignored so the current ItemsSource stays; the list then keeps showing the
            // old collection.
            if (e.OldValue != e.NewValue && null != e.NewValue)
            {
                pagedList.ItemsSource = e.NewValue as IList;
            }
        }

        #endregion
        #endregion

        public PagedList()
            : base()
        {
            this.DataItems = new ObservableCollection<object>();
            this.Loaded += OnLoaded;
            ItemsInViewChanged += OnItemsInViewChanged;
        }

        /// <summary>
        /// Puts back items loaded elsewhere. numberOfLoads is rounded up, so a page that came back
        /// short still counts: with 15 items and 4 per request it becomes 4, and the next request
        /// starts at offset 16. An empty list is treated as fully loaded.
        /// </summary>
        public void RestorePagedList(IList newDataItems, int maxSize)
        {
            this.DataItems = newDataItems;
            loading = false;
            loadLater = false;

            allItemsLoaded = newDataItems.Count >= maxSize || newDataItems.Count == 0;
            numberOfLoads = (int)Math.Ceiling((double)newDataItems.Count / GetLongListItemsToLoadPerRequest());
        }

        protected void OnLoaded(object sender, RoutedEventArgs e)
        {
            // A non-empty collection means the items were restored, so any pending load flags are
            // cleared instead of reloading.
            if(DataItems != null && DataItems.Count == 0)
            {
                //Load items first time the list is loaded.
                ReloadItems();
            }
            else
            {
                //Items loaded externally (e.g. user resume)
                loading = false;
                loadLater = false;
            }
        }

        #region IDisposable methods

        public override void Dispose()
        {
            // The base cleanup comes first, while the view model is still the data context.
            base.Dispose();

            if (null != this.DataItems)
            {
                this.DataItems.Clear();
                this.DataItems = null;
            }

            this.DataContext = null;
            ItemsSource = null;
            this.Loaded -= OnLoaded;
            ItemsInViewChanged -= OnItemsInViewChanged;
        }

        #endregion IDisposable methods

        #region Item loader

        /// <summary>
        /// ReloadItems
        /// </summary>
        public void ReloadItems()
        {
            if (HasItemsLoader)
            {
                // Reset comes first so the reload starts again at offset 0.
                Reset();
                LoadItems();
            }
        }

        public void Reset()
        {
            DataItems.Clear();
            loading = false;
            loadLater = false;
            allItemsLoaded = false;
            itemsPerPage = -1;
            numberOfLoads = 0;
        }

        protected void LoadItems()
        {
            // Use view model or datacontext, provided as the handler is not set
            int itemsPerRequest = GetLongListItemsToLoadPerRequest();
            // The offset is numberOfLoads times the page size, e.g. the third load of 50 starts at
            // item 100, but never below the items held after an oversized first page.
            int offset = Math.Max(numberOfLoads * itemsPerRequest, DataItems.Count);
            if (ItemsLoadingNeeded != null)
            {
                loading = true;
                ItemsLoadingEventArgs args = new ItemsLoadingEventArgs(offset, itemsPerRequest,
                                                                       OnResult, OnError);
                ItemsLoadingNeeded(this, args);
            }
            else if (DataContext is ILoadItems)
            {
                loading = true;
                (DataContext as ILoadItems).LoadItems(offset, itemsPerRequest, OnResult,
                                                      OnError);
            }            
        }

        /// <summary>
        /// If the first response returns more than one page, the counter is recalculated from the
        /// total. With 50 per request, 120 returned items on an empty list give 120/50 = 2; the
        /// next offset is still 120, the items then held (see LoadItems).
        /// </summary>
        void updateNumberOfLoads(object result)
        {
            int itemsPerRequest = GetLongListItemsToLoadPerRequest();
            //If loading count and first iteration success to retrieve a number of items superior to NUMBER_OF_ITEMS_PER_REQUEST
            if (null != result 
                && result is IList 
                && (result as IList).Count > itemsPerRequest 
                && numberOfLoads == 0)
            {
                IList resultList = result as IList;

                //+1 in order to compensate the loss of the first iteration.
                //The application will load: X item at the begining and X+1 on the first scroll. This is done in order to not be trapped with a long loading time.
                //iteration will be 0 : 0,1,2
                this.numberOfLoads = (resultList.Count + DataItems.Count) / itemsPerRequest;
            }
            else
            {
                //Continue to iterate.
                numberOfLoads++;
            }

        }

        protected void OnResult(object result, bool allItemsLoaded)
        {
            // The counter moves on before items are added, so for an oversized first page
            // DataItems.Count does not yet include the result.
            updateNumberOfLoads(result);

            loading = false;
            if (result is IEnumerable)
            {
                int resultCount = 0;
                IEnumerable collection = result as IEnumerable;
                foreach (object item in collection)
                {
                    this.DataItems.Add(item);
                    resultCount = resultCount + 1;
                }

                // resultCount == 0 means end-of-list because of NotificationList
                // resultCount > 0 means the function is still loading
                this.allItemsLoaded = (resultCount == 0) || allItemsLoaded;

                // The field is read, so an empty page that ends loading raises AllItemsLoaded too.
                if (this.allItemsLoaded && AllItemsLoaded != null)
                {
                    AllItemsLoaded(this, new EventArgs());
                }
            }

            if (loadLater)
            {
                loadLater = false;
                LoadDataIfNecessary();
            }
        }

        /// <summary>
        /// The page counter is not advanced, so a retry asks for the same offset again.
        /// </summary>
        protected void OnError(object error)
        {
            loading = false;
            if (ItemsLoadingFailed != null)
            {
                int itemsPerRequest = GetLongListItemsToLoadPerRequest();
                ItemsLoadingErrorEventArgs args = new ItemsLoadingErrorEventArgs(Math.Max(numberOfLoads * itemsPerRequest, DataItems.Count),
                                                                                 itemsPerRequest,
                                                                                 error);
                ItemsLoadingFailed(this, args);
            }

            if (loadLater)
            {
                loadLater = false;
                LoadDataIfNecessary();
            }

        }

        protected void OnItemsInViewChanged(object sender, ItemsInViewChangedEventArgs e)
        {
            // Fixed minimal calculation for itemsPerPage. This assumes 'ItemsInView' never changes
            if (itemsPerPage <= 0)
            {
                itemsPerPage = ItemsInView.Count;
            }

            // Only scrolling that moves items out of view can start a load; items only being added
            // are ignored.
            if (e.RemovedItems.Count > 0)
            {
                LoadDataIfNecessary();
            }

        }

        protected void LoadDataIfNecessary()
        {
            if (HasItemsLoader && !allItemsLoaded)
            {
                if (ItemsInView.Count > 0)
                {
                    double itemsPerPageAsDouble = itemsPerPage;
                    double dataItemsCountAsDouble = DataItems.Count;
                    // The list holds fewer than two pages below the first visible item, so a load
                    // starts. With 20 per page, 100 items and the first visible item at 65 give 5
                    // - 3.25 = 1.75.
                    double dataItemsCountOfFirstItemInViewAsDouble = DataItems.IndexOf(ItemsInView[0]);

                    //numberOfLoads as double is the total page retrieved
                    // not account for the slack
                    double numberOfLoadsAsDouble = dataItemsCountAsDouble / itemsPerPageAsDouble;

                    //currentNumberOfLoadsAsDouble is the view's index
                    double currentNumberOfLoadsAsDouble = dataItemsCountOfFirstItemInViewAsDouble / itemsPerPageAsDouble;

                    //first index is always zero (this prevent load event on vui loading recalc)
                    //if we do not have two pages ( 1 page to close), we try to load the next one
                    if (dataItemsCountOfFirstItemInViewAsDouble > 0 && numberOfLoadsAsDouble - currentNumberOfLoadsAsDouble <= 2)
                    {
                        if (loading)
                        {
                            loadLater = true;
                        }
                        else
                        {
                            LoadItems();
                        }
                    }
                }
            }
        }
        protected bool HasItemsLoader
        {
            get { return (ItemsLoadingNeeded != null || DataContext is ILoadItems);}
        }

        public void RetryLoading()
        {
            LoadDataIfNecessary();
        }
        #endregion

    }
}
