
namespace ZalsaTia.Services.Interfaces
{
    /// <summary>
    /// Locally stores and manages the focus index of items in a collection
    /// </summary>
    public interface IAlnebexPivotFocusManager
    {
        /// <summary>
        /// Saves the index of a specific item in its collection using the provided key
        /// </summary>
        void SaveFocusIndex(object key, int focusIndex);

        /// <summary>
        /// Checks if the specified key exists
        /// </summary>
        /// <returns>True if the key exists, false otherwise</returns>
        bool KeyExists(object key);

        /// <summary>
        /// Retrieves the focus index of an item referenced by key
        /// </summary>
        /// <returns>The saved index or -1 if the key is not found</returns>
        int RetrieveFocusIndex(object key);

        /// <summary>
        /// Removes a focus index based on the provided key
        /// </summary>
        void RemoveFocusIndex(object key);

        /// <summary>
        /// Clears all focus indexes.  Option to preserve the landing page index entries.
        /// </summary>
        /// <param name="preserveLandingPageEntries">Specifies whether or not landing page entries should be removed</param>
        void Clear(bool preserveLandingPageEntries = true);
    }
}
