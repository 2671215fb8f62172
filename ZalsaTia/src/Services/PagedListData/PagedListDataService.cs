using Microsoft.Xbox.Samples.Video.Services;
using System.Collections;
using System.Collections.Generic;

namespace ZalsaTia.Services.PagedListData
{
    /// <summary>
    /// Keeps paged list state per key in memory; the dictionary is created lazily on first use.
    /// </summary>
    public class PagedListDataService : IPagedListDataService
    {
        private Dictionary<object, PagedListDataItem> _pagedListDataDictionary;
        private Dictionary<object, PagedListDataItem> pagedListDataDictionary
        {
            get
            {
                if (this._pagedListDataDictionary == null)
                {
                    this._pagedListDataDictionary = new Dictionary<object, PagedListDataItem>();
                }
                return this._pagedListDataDictionary;
            }
            set
            {
                this._pagedListDataDictionary = value;
            }
        }

        public void StartService()
        {

        }

        public void StopService()
        {
            ClearAll();
        }

        public void ClearAll()
        {
            pagedListDataDictionary.Clear();
            // Setting the field to null makes the lazy getter hand out a fresh empty dictionary on
            // next access.
            pagedListDataDictionary = null;
        }

        /// <summary>
        /// On replace, the old item's list is cleared unless the new item holds the same list; the
        /// new item's list is dropped too when its filter or sort differs from the old one.
        /// </summary>
        public void SavePagedListData(object key, PagedListDataItem data)
        {
            if (pagedListDataDictionary.ContainsKey(key))
            {
                //Save this value for memory releasing before reassign new value
                PagedListDataItem oldItem = pagedListDataDictionary[key];

                //Clean the list in the new data if the relative selected options are different
                if (oldItem.selectedFilter != data.selectedFilter || oldItem.selectedSort != data.selectedSort)
                {
                    // The incoming list is emptied and set to null, so the caller's collection is
                    // changed in place.
                    if (data.pagedListDataItems != null)
                    {
                        if (data.pagedListDataItems is IList) // Implement IList
                        {
                            (data.pagedListDataItems as IList).Clear();
                        }

                        data.pagedListDataItems = null;
                    }
                }

                //Clean the list in the old data for memory releasing, unless it is saved again
                if (oldItem.pagedListDataItems is IList && oldItem.pagedListDataItems != data.pagedListDataItems)  // Implement IList
                {
                    (oldItem.pagedListDataItems as IList).Clear();
                }
                oldItem = null;
                
                pagedListDataDictionary[key] = data;
            }
            else
            {
                pagedListDataDictionary.Add(key, data);
            }
        }

        public void RemovePagedListData(object key)
        {
            if (pagedListDataDictionary.ContainsKey(key))
            {
                pagedListDataDictionary.Remove(key);
            }
        }

        public PagedListDataItem RetrievePagedListData(object key)
        {
            PagedListDataItem data = null;

            // Returns null for an unknown key.
            if (pagedListDataDictionary.ContainsKey(key))
            {
                data = pagedListDataDictionary[key];
            }

            return data;
        }
    }
}
