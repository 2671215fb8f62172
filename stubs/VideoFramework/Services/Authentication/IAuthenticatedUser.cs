// Stand-in for the video framework's IAuthenticatedUser (Microsoft.Xbox.Samples.Video.Services.Authentication): a profile authenticated with the app's service, as the pages read it.
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.Authentication
{
    public interface IAuthenticatedUser
    {
        string GamerTag { get; }

        string AppToken { get; }

        /// <summary>
        /// The logo of the user's TV provider, or null.
        /// </summary>
        string MvpdLogoUrl { get; }

        Dictionary<string, object> Properties { get; }

        /// <summary>
        /// The TV provider refused to authorize the user at the last linking check.
        /// </summary>
        bool NotAuthorized { get; set; }
    }
}
