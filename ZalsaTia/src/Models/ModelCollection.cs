using System.Collections.Generic;
using Microsoft.Xbox.Samples.Video.Models;

namespace ZalsaTia.Models
    {
    /// <summary>
    /// Container class for a list of section media items with fixed max size
    /// </summary>
    public class ModelCollection<T> where T : CoreModel
        {
        /// <summary>
        /// Section media items
        /// </summary>
        public List<T> MediaModels { get; private set; }

        /// <summary>
        /// Max size of the collection
        /// </summary>
        public int MaxSize { get; private set; }

        /// <summary>
        /// Constructor for empty mediaModels
        /// </summary>
        /// <param name="maxSize">Max size of the collection</param>
        public ModelCollection(int maxSize)
            {
            // MaxSize is only stored here; Add never checks it, so the list can grow past it and
            // callers must enforce the cap.
            MediaModels = new List<T>();
            MaxSize = maxSize;
            }

        /// <summary>
        /// Constructor for mediaModels with list of models
        /// </summary>
        /// <param name="collection">List of models</param>
        /// <param name="maxSize">Max size of the collection</param>
        public ModelCollection(List<T> collection, int maxSize)
            {
            // The given list is kept by reference, not copied, so later changes by the caller show
            // up here and Add also changes the caller's list. A null list is stored as is and
            // makes Add throw.
            MediaModels = collection;
            MaxSize = maxSize;
            }

        /// <summary>
        /// Public wrapper for mediaModels.Add
        /// </summary>
        /// <param name="model">Model to add</param>
        public void Add(T model)
            {
            // No size check: adding an eleventh item to a collection with MaxSize 10 still
            // succeeds.
            MediaModels.Add(model);
            }
        }

    /// <summary>
    /// Container class for a list of section media items with fixed max size
    /// </summary>
    public class MediaModelCollection : ModelCollection<MediaContentModel>
        {
        /// <summary>
        /// Is this a free content only collection
        /// </summary>
        public bool FreeContentOnly { get; private set; }

        /// <summary>
        /// Constructor for empty mediaModels
        /// </summary>
        /// <param name="maxSize">Max size of the collection</param>
        public MediaModelCollection(int maxSize)
            :base(maxSize)
            {
            }

        /// <summary>
        /// Constructor for mediaModels with list of models
        /// </summary>
        /// <param name="collection">List of models</param>
        /// <param name="maxSize">Max size of the collection</param>
        public MediaModelCollection(List<MediaContentModel> collection, int maxSize)
            :base(collection, maxSize)
            {
            }

        /// <summary>
        /// Constructor for mediaModels with list of models
        /// </summary>
        ///  /// <param name="freeContentOnly">Is a free content collection</param>
        /// <param name="collection">List of models</param>
        /// <param name="maxSize">Max size of the collection</param>
        public MediaModelCollection(List<MediaContentModel> collection, int maxSize, bool freeContentOnly)
            :base(collection, maxSize)
            {
            // Only this constructor sets the flag; the other two leave it false.
            FreeContentOnly = freeContentOnly;
            }
        }
    }
