/*
 * Lookup helpers that return a typed value from a dictionary, or a caller default when there is
 * none, plus an in-place merge in which the source dictionary's entries overwrite the target's.
 */
using System;
using System.Collections.Generic;

namespace SeldaRel.Helpers
{
    public static class DictionaryHelper
    {
        public static bool BoolValueOf(Dictionary<string, object> dict, string key, bool defaultValue = false)
        {
            bool result = defaultValue;
            object value;

            // A null dictionary or an absent key keeps the default. Otherwise Convert.ToBoolean
            // maps the stored value: "True" or 1 give true, a null value gives false, and text
            // such as "yes" throws FormatException.
            if (dict != null && dict.TryGetValue(key, out value))
            {
                result = Convert.ToBoolean(value);
            }

            return result;
        }

        public static string StringValueOf(Dictionary<string, string> dict, string key, string defaultValue = null)
        {
            string result = defaultValue;
            string value;

            // A key that is present but holds null returns null; the default is not used in that
            // case.
            if (dict != null && dict.TryGetValue(key, out value))
            {
                result = value;
            }

            return result;
        }

        /// <summary>
        /// Every key of copyFromDict ends up in dict with the source's value. Keys found only in
        /// dict stay untouched.
        /// </summary>
        public static void CopyDictionary(Dictionary<string, object> dict, Dictionary<string, object> copyFromDict)
        {
            // Merge the 2 dictionaries with the source taking precedence
            foreach (string key in copyFromDict.Keys)
            {
                // If it's already in the dictionary we'll update it otherwise we add it
                if (dict.ContainsKey(key))
                {
                    dict[key] = copyFromDict[key];
                }
                else
                {
                    dict.Add(key, copyFromDict[key]);
                }
            }
        }
    }
}
