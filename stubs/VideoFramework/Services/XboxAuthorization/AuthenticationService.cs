// Stand-in for the video framework's authorization service (Microsoft.Xbox.Samples.Video.Services.XboxAuthorization): gets short media tokens from the app's TV-provider sign-in (IAuthenticationProvider).
using System;
using GalaSoft.MvvmLight.Messaging;
using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.Authentication;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// Short media tokens through the app's authentication provider.
    /// </summary>
    public class AuthenticationService : IAuthenticationService
    {
        [Inject]
        public IAuthenticationProvider AuthenticationProvider { get; set; }

        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IAuthenticatedUserRepository AuthenticatedUserRepository { get; set; }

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

        public void AssociateActiveUser(string network, string rating, Action<AuthorizationResults> callback)
        {
            ISignedInGamer owner = SignedInGamersProvider.ApplicationOwnerUser;
            AuthenticationProvider.GetAppToken(null, network, rating, ContentRatingType.USA, (isAuthenticated, isAuthorized, results) =>
            {
                results = results ?? new AuthorizationResults { Status = AuthorizationResultsStatus.NetworkError };
                string appToken = isAuthorized ? results.Token : string.Empty;
                var known = AuthenticatedUserRepository.GetAuthenticatedUserByXuid(owner.Xuid);
                if (known == null || known.AppToken != appToken)
                {
                    Messenger.Default.Send(new UserAuthenticatedMessage { AppToken = appToken, GamerTag = owner.Gamertag, PlayerIndex = owner.PlayerIndex, XboxLiveId = owner.Xuid, Properties = results.Properties });
                }

                known = AuthenticatedUserRepository.GetAuthenticatedUserByXuid(owner.Xuid);
                if (known != null)
                {
                    known.NotAuthorized = results.Status == AuthorizationResultsStatus.NotAuthorized;
                }

                callback(results);
            });
        }

        public void AssociateUserRegistration(Action<RegistrationModel> callback)
        {
            AuthenticationProvider.GetRegistration(null, callback);
        }
    }
}
