/*
 * Filter and sort modes for content lists; None is value 0, so it is the default.
 */
namespace Microsoft.Xbox.Samples.Video.Common
{
    public enum FilterAndSortType
    {
        None,
        Search,
        Favorites,
        History,
        Series,
        Episode,
        Clips,
        Popular,
        New,
        Shared
    }
}
