// Stand-in for the video framework's IAuthenticationProvider (Microsoft.Xbox.Samples.Video.Services): the TV-provider sign-in the app plugs in.
using System;
using Microsoft.Xbox.Samples.Video.Models;
using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;

namespace Microsoft.Xbox.Samples.Video.Services
{
    /// <summary>
    /// Authorizes the signed-in TV-provider account and signs it out.
    /// </summary>
    public interface IAuthenticationProvider
    {
        /// <summary>
        /// Asks for the app token of a network's content of that rating; callback gets whether the
        /// account is authenticated, whether it is authorized, and the results (null when the
        /// provider could not be reached).
        /// </summary>
        void GetAppToken(byte[] samlToken, string network, string rating, ContentRatingType ratingType, Action<bool, bool, AuthorizationResults> callback);

        /// <summary>
        /// Gets a registration code with which the user signs the TV-provider account in.
        /// </summary>
        void GetRegistration(byte[] samlToken, Action<RegistrationModel> onSuccessCallback, Action<Exception> onErrorResponse = null);
        void SignOut(Action action, Action<Exception> onException);
    }
}
