/*
 * Bundles what a long paged list needs: the list, filter and sort options with their providers,
 * load options, all-at-once or paged data providers, a callback run on item view models, and the
 * key of the empty-page message. PagedListDataServiceId is fixed at construction.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalsaTia.Models
{
    public class LongListPageData
    {
        /// <summary>
        /// Without an explicit id, the hash code is used. Distinct instances usually differ, but
        /// hash codes are not guaranteed unique.
        /// </summary>
        public LongListPageData()
        {
            this.PagedListDataServiceId = this.GetHashCode().ToString();
        }

        public LongListPageData(string pagedListDataServiceId)
        {
            this.PagedListDataServiceId = pagedListDataServiceId;
        }

        public string MoreOverflowTitle { get; set; }
        public IList List { get; set; }
        public bool IsDataVolatile { get; set; }
        public List<LabelValueItem> FilterOptions;
        public List<LabelValueItem> SortOptions;
        public LoadOptions LoadOptions { get; set; }
        public FilterAndSortOptionProvider FilterOptionProvider { get; set; }
        public FilterAndSortOptionProvider SortOptionProvider { get; set; }

        public LoadAllDataProvider LoadAllDataProvider { get; set; }
        public LoadPagedDataProvider LoadPagedDataProvider { get; set; }
        public Action<Microsoft.Xbox.Samples.Video.UI.CoreViewModel> ProcessItemViewModels;

        public string EmptyPageMessageKey { get; set; }

        public int DefaultSortIndex { get; set; }
        public string PagedListDataServiceId { get; private set; }
    }
}
