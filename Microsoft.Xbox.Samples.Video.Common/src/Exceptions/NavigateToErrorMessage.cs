using GalaSoft.MvvmLight.Messaging;

namespace Microsoft.Xbox.Samples.Video.Common.Exceptions
{
    /// <summary>
    /// Asks for the error page to be shown with the given error.
    /// </summary>
    public class NavigateToErrorMessage : MessageBase
    {
        public NavigateToErrorMessage(ErrorData errorData)
        {
            ErrorData = errorData;
        }

        /// <summary>
        /// The texts and the buttons the error page shows.
        /// </summary>
        public ErrorData ErrorData { get; private set; }
    }
}
