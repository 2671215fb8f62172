// Stand-in for the video framework's IAuthenticationService (Microsoft.Xbox.Samples.Video.Services.XboxAuthorization): the authorization the player asks for before it plays content behind the wall.
using System;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// Authorizes the signed-in TV-provider account for content.
    /// </summary>
    public interface IAuthenticationService
    {
        /// <summary>
        /// Asks for the short media token of a network's content of that rating. callback gets the
        /// token (null when refused) and the results; onError runs when the provider cannot be
        /// reached.
        /// </summary>
        void GetShortMediaToken(string network, string rating, ContentRatingType ratingType, bool forceRefresh, Action<string, AuthorizationResults> callback, Action onError);

        /// <summary>
        /// Authenticates the console's application owner with the app: asks the TV-provider sign-in
        /// for the app token of the network and rating (empty for every network) and, when the
        /// owner's token changes, sends UserAuthenticatedMessage with it (empty when refused).
        /// </summary>
        void AssociateActiveUser(string network, string rating, Action<AuthorizationResults> callback);

        /// <summary>
        /// Gets the registration code the user enters at the provider's activation site.
        /// </summary>
        void AssociateUserRegistration(Action<RegistrationModel> callback);
    }
}
