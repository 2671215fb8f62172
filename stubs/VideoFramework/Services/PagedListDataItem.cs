// Stand-in for the video framework's PagedListDataItem (Microsoft.Xbox.Samples.Video.Services): the saved state of one paged list.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// What a paged list shows: its page data, chosen filter and sort, the items loaded, the total
    /// and the selected index.
    /// </summary>
    public class PagedListDataItem
    {
        public object listPageContentData;
        public object selectedFilter;
        public object selectedSort;
        public object pagedListDataItems;
        public int maxSize;
        public int indexSelected;
    }
}
