// Stand-in for the video framework's IPagedListDataService (Microsoft.Xbox.Samples.Video.Services): keeps the state of paged lists while the user is on other pages.
namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// The saved state of paged lists, by key.
    /// </summary>
    public interface IPagedListDataService
    {
        void SavePagedListData(object key, PagedListDataItem data);

        void RemovePagedListData(object key);

        /// <summary>
        /// The state saved under the key, or null.
        /// </summary>
        PagedListDataItem RetrievePagedListData(object key);
    }
}
