// Stand-in for the video framework's MorePageData (Microsoft.Xbox.Samples.Video.Services.Messages): the data a "view all" page is opened with, a title and the whole list.
using System.Collections;

namespace Microsoft.Xbox.Samples.Video.Services.Messages
{
    public class MorePageData
    {
        public string MoreOverflowTitle { get; set; }

        public IList List { get; set; }
    }
}
