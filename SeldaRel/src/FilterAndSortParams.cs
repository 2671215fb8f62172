using System.Collections.Generic;

namespace SeldaRel
{
    /// <summary>
    /// Enum for Filter types used by the Episode Browser
    /// </summary>
    public enum EFilterType
    {        
        Shows,
        Episodes,
        Clips,
        Movies,
        Season,
        All
    }

    /// <summary>
    /// Enum for types of sorting order
    /// </summary>
    public enum ESortType
    {
        Default,
        MostRecent,
        ExpiresFirst,
        Newest,
        Oldest,
        AtoZ,
        ZtoA,
        Reverse,
        /// <summary>
        /// The list given, reversed (005's overflow sort reads it). The bookmark and history
        /// lists come newest first already, so "most recently added" is Default, their order.
        /// </summary>
        DateAddedDesc
    }

    /// <summary>
    /// Class used to filter and sort content
    /// </summary>
    public class FilterAndSortParams
    {
        public string FilterParam;
        public string SortParam;
        public string ValidRatingsParameter { get; private set; }
        /// <summary>
        /// The order runs from least to most mature. SetValidRatings depends on this order to
        /// include every rating at or below a given one.
        /// </summary>
        public List<string> TVRatings = new List<string> { "TV-Y", "TV-Y7", "TV-YFV", "TV-G", "TV-PG", "TV-14", "TV-Mature" };


        public FilterAndSortParams() { }

        public FilterAndSortParams(string filterParam, string sortParam)
        {
            FilterParam = filterParam;
            SortParam = sortParam;
        }

        /// <summary>
        /// Builds a pipe-separated list of the given rating and all ratings before it, most mature
        /// first. For example, "TV-G" gives "TV-G|TV-YFV|TV-Y7|TV-Y". An unknown rating leaves the
        /// previous value unchanged.
        /// </summary>
        public void SetValidRatings(string rating)
        {
            if (TVRatings.Contains(rating))
            {
                int i = TVRatings.IndexOf(rating);
                string s = rating;
                for (int j = i - 1; j >= 0; j--)
                {
                    s = s + "|" + TVRatings[j];
                }
                ValidRatingsParameter = s;
            }

        }

        /// <summary>
        /// Appends byRatings with "&amp;" when the URL already has a query and "?" otherwise. When
        /// no ratings are set, the URL is returned unchanged.
        /// </summary>
        public string ApplyRatingFilters(string url)
        {
            if (!string.IsNullOrEmpty(ValidRatingsParameter))
            {
                if (url.Contains("?"))
                {
                    url = url + "&byRatings=" + ValidRatingsParameter;
                }
                else
                {
                    url = url + "?byRatings=" + ValidRatingsParameter;
                }
            }
            return url;

        }

    }
}
