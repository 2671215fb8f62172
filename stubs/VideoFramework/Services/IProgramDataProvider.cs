// Stand-in for the video framework's IProgramDataProvider (Microsoft.Xbox.Samples.Video.Services): finds the item a deep link names.
using System;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// Looks up catalog items for deep links.
    /// </summary>
    public interface IProgramDataProvider
    {
        /// <summary>
        /// Finds the item of that id and type; callback gets it, actionOnException the failure.
        /// </summary>
        void GetDeepLinkedProgram(string id, string type, Action<MediaContentModel> callback, Action<Exception> actionOnException);
    }
}
