// Stand-in for the video framework's SearchData (Microsoft.Xbox.Samples.Video.Services.Messages): the data handed to the search page, the query to start with.
namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    /// <summary>
    /// Opens the search page with QueryString.
    /// </summary>
    public class SearchData
    {
        public SearchData(string queryString)
        {
            QueryString = queryString;
        }

        public string QueryString { get; private set; }
    }
}
