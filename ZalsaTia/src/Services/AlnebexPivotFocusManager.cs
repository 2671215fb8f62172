using System;
using System.Collections.Generic;

using Microsoft.Xbox.Samples.Video.Common;

using ZalsaTia.Services.Interfaces;

namespace ZalsaTia.Services
{
    /// <summary>
    /// Remembers a focus index per page key for the whole app lifetime.
    /// </summary>
    public class AlnebexPivotFocusManager : IAlnebexPivotFocusManager, ISingleton
    {
        /// <summary>
        /// field to static guid for storing the Landing PIvot
        /// </summary>
        public static string LANDING_PAGE_GUID = "LandingPageGuid";

        private Dictionary<Object, int> focusDictionary = null;

        public AlnebexPivotFocusManager()
        {
            focusDictionary = new Dictionary<Object, int>();
        }

        public void SaveFocusIndex(object key, int focusIndex)
        {
            if (focusDictionary.ContainsKey(key))
            {
                focusDictionary[key] = focusIndex;
            }
            else
            {
                focusDictionary.Add(key, focusIndex);
            }
        }

        public bool KeyExists(object key)
        {
            return focusDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Unknown keys give 0, the first item.
        /// </summary>
        public int RetrieveFocusIndex(object key)
        {
            int index = 0;
            if (focusDictionary.ContainsKey(key))
            {
                index = focusDictionary[key];
            }

            return index;
        }

        public void RemoveFocusIndex(object key)
        {
            if (focusDictionary.ContainsKey(key))
            {
                focusDictionary.Remove(key);
            }
        }

        /// <summary>
        /// allows clearing of the stoed dictionary.
        /// if preserveLandingEntries is true, will preserve the alnebex Landing
        /// </summary>
        /// <param name="preserveLandingEntries">flag that allows one to clear the dictionary except for the alnebex landing page</param>
        public void Clear(bool preserveLandingEntries = true)
        {            
            // Keeps only the landing entry; every other page's focus is lost.
            if (preserveLandingEntries && focusDictionary.ContainsKey(LANDING_PAGE_GUID))
            {
                int landingFocusIndex = focusDictionary[LANDING_PAGE_GUID];
                focusDictionary.Clear();
                focusDictionary.Add(LANDING_PAGE_GUID, landingFocusIndex);
            }
            else
            {
                focusDictionary.Clear();
            }
        }
    }
}
