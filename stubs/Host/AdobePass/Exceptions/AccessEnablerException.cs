// Stand-in for Adobe Pass clientless AdobePassClientless.Exceptions.AccessEnablerException: the error an AccessEnabler call reports through its error callback, with an error code and the service's response details.
using System;

namespace AdobePassClientless.Exceptions
{
    /// <summary>
    /// An Adobe Pass request that was refused or failed.
    /// </summary>
    public class AccessEnablerException : Exception
    {
        /// <summary>
        /// Why the request failed.
        /// </summary>
        public enum AccessEnablerErrorCode
        {
            NotAuthenticated,
            NotAuthorized,
            ParentalControl,
            NetworkError,
        }

        public AccessEnablerException(AccessEnablerErrorCode errorCode, string webResponseDetails)
            : base(errorCode + ": " + webResponseDetails)
        {
            this.ErrorCode = errorCode;
            this.WebResponseDetails = webResponseDetails;
        }

        /// <summary>Why the request failed.</summary>
        public AccessEnablerErrorCode ErrorCode { get; private set; }

        /// <summary>
        /// The error text the service answered (for example "User not Authorized Error"); the
        /// app looks it up in the provider's adobePassErrorMappings.
        /// </summary>
        public string WebResponseDetails { get; private set; }
    }
}
