// Stand-in for the video framework's authorization service (Microsoft.Xbox.Samples.Video.Services.XboxAuthorization): gets short media tokens from the app's TV-provider sign-in (IAuthenticationProvider).
using System;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// Short media tokens through the app's authentication provider.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        [Inject]
        public IAuthenticationProvider AuthenticationProvider { get; set; }

        /// <summary>
        /// The provider's token when it authorizes the account; every call asks the provider, so
        /// forceRefresh changes nothing. No console SAML token is sent with the request.
        /// </summary>
        public void GetShortMediaToken(string network, string rating, ContentRatingType ratingType, bool forceRefresh, Action<string, AuthorizationResults> callback, Action onError)
        {
            AuthenticationProvider.GetAppToken(null, network, rating, ratingType, (isAuthenticated, isAuthorized, results) =>
            {
                if (results == null)
                {
                    onError();
                    return;
                }

                callback(isAuthorized ? results.Token : null, results);
            });
        }
    }
}
