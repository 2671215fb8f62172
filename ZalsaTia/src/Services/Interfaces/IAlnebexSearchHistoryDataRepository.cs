using System;
using System.Collections.Generic;

namespace ZalsaTia.Services.Interfaces
{
    /// <summary>
    /// Store and retrieve search histories for users.
    /// </summary>
    public interface IAlnebexSearchHistoryDataRepository
    {
        /// <summary>
        /// Adds the specified query to the search history
        /// </summary>
        /// <param name="queryString">The query entered by the user</param>
        void AddSearchHistory(string queryString);
        /// <summary>
        /// Gets the search history from persistent storage
        /// </summary>
        /// <param name="queryStrings">The callback that gets invoked upon completion.  Accepts a List(string) as the only parameter</param>
        void GetSearchHistory(Action<List<string>> queryStrings);
        /// <summary>
        /// Clears the current search history
        /// </summary>
        void ClearSearchHistory();
    }
}
