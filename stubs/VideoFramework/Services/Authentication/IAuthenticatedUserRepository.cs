// Stand-in for the video framework's IAuthenticatedUserRepository (Microsoft.Xbox.Samples.Video.Services.Authentication): the profiles authenticated with the app's service.
using System.Collections.Generic;
using ZalsaTia.Services;

namespace Microsoft.Xbox.Samples.Video.Services.Authentication
{
    /// <summary>
    /// The authenticated users, by Xbox Live id.
    /// </summary>
    public interface IAuthenticatedUserRepository
    {
        /// <summary>
        /// The Xbox Live id of the user authenticated last, or 0 when none is.
        /// </summary>
        long CurrentlyAuthenticatedUserXuid { get; }

        IEnumerable<long> AuthenticatedUserXuids();

        /// <summary>
        /// The user authenticated last; a user with no token and no properties when none is.
        /// </summary>
        IAuthenticatedUser AuthenticatedUser { get; }

        /// <summary>
        /// The authenticated users, oldest first (a copy).
        /// </summary>
        IList<AuthenticatedUserProperties> AuthenticatedUsersList { get; }

        /// <summary>
        /// The authenticated user of that Xbox Live id, or null.
        /// </summary>
        AuthenticatedUserProperties GetAuthenticatedUserByXuid(long xuid);

        /// <summary>
        /// The authenticated user of that gamertag, or null.
        /// </summary>
        AuthenticatedUserProperties GetAuthenticatedUserByGamerTag(string gamerTag);
    }
}
