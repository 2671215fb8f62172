namespace Microsoft.Xbox.Samples.Video.Controls.List
{
    using System;

    /// <summary>
    /// EventArgs for the ItemsLoading event.
    /// </summary>
    public class ItemsLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// The start index.
        /// </summary>
        public int start;

        /// <summary>
        /// The size.
        /// </summary>
        public int size;

        /// <summary>
        /// The onResult callback to return paged data to the caller.
        /// The first argument being the data and second argument indicates whether it is the last chunk of the data.
        /// </summary>
        public Action<object, bool> onResult;

        /// <summary>
        /// The onError callback to return error data to the caller.
        /// The argument being the error that occurred.
        /// </summary>
        public Action<object> onError;

        /// <summary>
        /// Initializes a new instance of the <see cref="ItemsLoadingEventArgs" /> class.
        /// Setting up all parameters for loading items.
        /// </summary>
        /// <param name="start">The start.</param>
        /// <param name="size">The size.</param>
        /// <param name="onResult">The on result.</param>
        /// <param name="onError">The on error.</param>
        public ItemsLoadingEventArgs(int start, int size, Action<object, bool> onResult, Action<object> onError)
        {
            // Arguments are stored as given, with no range or null checks. The bool passed to
            // onResult is true only on the last chunk of data.
            this.start = start;
            this.size = size;
            this.onResult = onResult;
            this.onError = onError;
        }
    }
}
