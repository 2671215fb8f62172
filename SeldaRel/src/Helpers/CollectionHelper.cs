/*
 * Copies objects by runtime type: null and value types come back as given, and arrays and generic
 * collections are rebuilt through the private helpers, which call DeepCopy on each element. Any
 * other reference type comes back as the same reference. Empty arrays and collections yield null.
 */
using System;
using System.Collections;

namespace SeldaRel.Helpers
{
    /// <summary>
    /// Class used to create a DeepCopy of a value or reference type
    /// </summary>
    public class CollectionHelper
    {
        private static Array DeepCopyArray(Array srcArray)
        {
            // Empty input gives null, not an empty array.
            if (srcArray.Length <= 0)
            {
                return null;
            }
            // The element type comes from the first element at runtime, so an object[] of strings
            // becomes a string[].
            var array = Array.CreateInstance(srcArray.GetValue(0).GetType(), srcArray.Length);
            for (int i = 0; i < srcArray.Length; i++)
            {
                object o = DeepCopy(srcArray.GetValue(i));
                array.SetValue(o, i);
            }
            return array;
        }

        private static object DeepCopyGenericType(object srcGeneric)
        {
            //IList
            try
            {
                var list = srcGeneric as IList;
                // For a non-IList input, list is null and reading Count throws, so the catch then
                // tries IDictionary.
                if (list.Count <= 0)
                {
                    return null;
                }
                // The copy is built with the source type's parameterless constructor.
                var newList = Activator.CreateInstance(list.GetType()) as IList;
                foreach (object o in list)
                {
                    newList.Add(DeepCopy(o));
                }
                return newList;
            }
            catch (Exception)
            {
            }
            // IDictionary
            try
            {
                var dict = srcGeneric as IDictionary;
                if (dict.Count <= 0)
                {
                    return null;
                }
                var newDict = Activator.CreateInstance(dict.GetType()) as IDictionary;
                foreach (object key in dict.Keys)
                {
                    // Entries are added without DeepCopy, so dictionary values are shared with the
                    // source.
                    newDict[key] = dict[key];
                }
                return newDict;
            }
            catch (Exception)
            {
                // Input that is neither IList nor IDictionary also ends here as null.
                return null;
            }
        }


        /// <summary>
        /// When making copies of objects, always use this method, object.DeepCopy will not work for value type
        /// </summary>
        /// <param name="srcobj"></param>
        /// <returns></returns>
        public static object DeepCopy(object srcobj)
        {
            if (srcobj == null)
            {
                return null;
            }
            Type type = srcobj.GetType();
            // Value Type
            if (type.IsValueType)
            {
                return srcobj;
            }
            // Array
            if (type.IsArray)
            {
                return DeepCopyArray(srcobj as Array);
            }
            // Generic Types
            if (type.IsGenericType)
            {
                return DeepCopyGenericType(srcobj);
            }
            // Refence Type
            return srcobj;
        }
    }
}
