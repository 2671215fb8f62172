using System.Xml.Linq;

namespace ZalsaTia.Services
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using AdobePassClientless;
    using AdobePassClientless.Exceptions;
    using SeldaRel.Services;
    using GalaSoft.MvvmLight.Messaging;
    using Microsoft.Xbox.Samples.Video.Common.DependencyInjection;
    using Microsoft.Xbox.Samples.Video.Common.InversionOfControl;
    using Microsoft.Xbox.Samples.Video.Models;
    using Microsoft.Xbox.Samples.Video.Services;
    using Microsoft.Xbox.Samples.Video.Services.SignedInGamers;
    using Microsoft.Xbox.Samples.Video.Services.XboxAuthorization;
    using SeldaRel.Models;
    using SeldaRel.Helpers;
    using Messages;
    using ZalsaTia.Models.Authentication;
    using ContentRatingType = AdobePassClientless.Models.ContentRatingType;

    /// <summary>
    /// Authentication provider based on AdobePass Javascript Client API
    /// </summary>
    public abstract class AlnebexAuthenticationProvider : IAuthenticationProvider
    {
        /// <summary>
        /// Token used when no real authorization token is required.
        /// </summary>
        public const string FAKE_APP_TOKEN = "FakeAppToken";

        /// <summary>
        /// Error details key.
        /// </summary>
        public const string AuthorizationErrorKey = "ErrorDetail";

        /// <summary>
        /// Namespace for the SAMLData and samlToken elements built in ToAuthSAMLDataElement.
        /// </summary>
        private static readonly XNamespace IIMService = XNamespace.Get("http://IIMService.com");


        #region Authorization

        /// <summary>
        /// Get authorization information.
        /// </summary>
        /// <param name="network">The network.</param>
        /// <param name="rating">The rating.</param>
        /// <param name="ratingType">The rating type.</param>
        /// <param name="callback">The callback to execute after obtaining the authorization information.</param>
        public virtual void GetAuthorization(string network, string rating, ContentRatingType ratingType, Action<AuthorizationResults> callback)
        {
            AccessEnabler accessEnabler = AccessEnabler.Instance;
            var result = new AuthorizationResults();

            // Authentication must succeed before any network is authorized; a failure goes
            // straight to analytics and the callback with the mapped status.
            accessEnabler.AuthN(
                (authNToken) =>
                {
                    result.MvpdId = authNToken.MVPD;

                    if (string.IsNullOrEmpty(network))
                    {
                        // auth against all networks
                        int authZtotal = ServerSettings.Networks.Count;
                        Action<AuthorizationResults> checkIfAll = (authResult) =>
                        {
                            // Any one successful network marks the combined result a success and
                            // merges that network's token into result.Networks. Until one succeeds,
                            // the combined result takes the status of each refused network.
                            if (authResult.Status == AuthorizationResultsStatus.Success)
                            {
                                result.Status = authResult.Status;
                                result.Token = authResult.Token;
                                DictionaryHelper.CopyDictionary(result.Networks, authResult.Networks);
                            }
                            else if (result.Status != AuthorizationResultsStatus.Success)
                            {
                                result.Status = authResult.Status;
                            }

                            authZtotal--;
                            // With an empty Networks list this is never reached, so the callback
                            // never fires.
                            if (authZtotal == 0)
                            {
                                PerformAnalyticsOnAuth(result, callback);
                            }
                        };

                        // Set before the loop so the combined result is refused, with no token,
                        // unless a network reply is a success.
                        result.Status = AuthorizationResultsStatus.NotAuthorized;

                        foreach (var networkId in ServerSettings.Networks)
                        {
                            this.RunAuthZ(networkId, rating, ratingType, checkIfAll);
                        }

                        // Stops here so the single-network path below does not also run.
                        return;
                    }

                    this.RunAuthZ(network, rating, ratingType, (authResult) =>
                    {
                        // RunAuthZ builds its own result, so the MVPD from authentication is
                        // copied onto it here.
                        authResult.MvpdId = result.MvpdId;

                        PerformAnalyticsOnAuth(authResult, callback);
                    });
                },
                (accessEnablerException) =>
                {
                    result.Status = GetAuthorizationFailureReason(accessEnablerException);

                    PerformAnalyticsOnAuth(result, callback);
                });
        }

        /// <summary>
        /// Asks for authorization first, then for a short media token. On success the token is also
        /// stored under the network name in Networks. Either failure stores the web response
        /// details under AuthorizationErrorKey. The callback is invoked exactly once.
        /// </summary>
        private void RunAuthZ(string network, string rating, ContentRatingType ratingType, Action<AuthorizationResults> callback)
        {
            AuthorizationResults result = new AuthorizationResults();
            AccessEnabler accessEnabler = AccessEnabler.Instance;
            // The resource ID is the network name in upper case; the Networks key keeps the
            // caller's casing.
            var resourceId = network.ToUpper();

            accessEnabler.AuthZ(
                resourceId,
                rating,
                ratingType,
                (authZToken) =>
                {
                    accessEnabler.ShortMediaToken(
                        resourceId,
                        rating,
                        ratingType,
                        (shortMediaToken) =>
                        {
                            result.Status = AuthorizationResultsStatus.Success;
                            result.Token = shortMediaToken.Token;
                            // Dictionary Add throws if this network key is already present in the
                            // result.
                            result.Networks.Add(network, shortMediaToken.Token);

                            callback(result);
                        },
                        (accessEnablerException) =>
                        {
                            result.Status = GetAuthorizationFailureReason(accessEnablerException);
                            result.Properties.Add(AuthorizationErrorKey, accessEnablerException.WebResponseDetails);

                            callback(result);
                        });
                },
                (accessEnablerException) =>
                {
                    result.Status = GetAuthorizationFailureReason(accessEnablerException);
                    result.Properties.Add(AuthorizationErrorKey, accessEnablerException.WebResponseDetails);

                    callback(result);
                });
        }

        /// <summary>
        /// Maps an access enabler error to an authorization status.
        /// </summary>
        /// <param name="e">The access enabler exception.</param>
        /// <returns>The authorization status for the error.</returns>
        protected AuthorizationResultsStatus GetAuthorizationFailureReason(AccessEnablerException e)
        {
            // Error codes without a case map to Failed.
            switch (e.ErrorCode)
            {
                case AccessEnablerException.AccessEnablerErrorCode.NotAuthorized:
                    return AuthorizationResultsStatus.NotAuthorized;
                case AccessEnablerException.AccessEnablerErrorCode.NetworkError:
                    return AuthorizationResultsStatus.NetworkError;
                case AccessEnablerException.AccessEnablerErrorCode.NotAuthenticated:
                    return AuthorizationResultsStatus.NotAuthenticated;
                case AccessEnablerException.AccessEnablerErrorCode.ParentalControl:
                    return AuthorizationResultsStatus.ParentalControl;
                default:
                    return AuthorizationResultsStatus.Failed;
            }
        }

        /// <summary>
        /// Get the application token.
        /// </summary>
        /// <param name="samlToken">SAML token</param>
        /// <param name="network">The network.</param>
        /// <param name="rating">The rating.</param>
        /// <param name="ratingType">The rating type.</param>
        /// <param name="callback">The callback receiving whether the user is authenticated, whether the user is authorized, and the results.</param>
        public void GetAppToken(byte[] samlToken, string network, string rating, Microsoft.Xbox.Samples.Video.Models.ContentRatingType ratingType, Action<bool, bool, AuthorizationResults> callback)
        {
            AdobePassInitializer.Initialize(
                () =>
                {
                    var accessEnabler = AccessEnabler.Instance;
                    accessEnabler.XboxSaml = samlToken;

                    // Only the "key" locked-content model does real authorization. Any other value
                    // returns FAKE_APP_TOKEN as authenticated and authorized.
                    if (this.ServerSettings.LockedContentModel == "key")
                    {
                        this.GetAuthorization(network, rating, (ContentRatingType)ratingType, (result) =>
                        {
                            // Every status except NotAuthenticated counts as authenticated,
                            // including NetworkError and Failed.
                            bool isAuthenticated = result.Status != AuthorizationResultsStatus.NotAuthenticated;
                            // ParentalControl counts as authorized.
                            bool isAuthorized = result.Status == AuthorizationResultsStatus.Success || result.Status == AuthorizationResultsStatus.ParentalControl;

                            callback(isAuthenticated, isAuthorized, result);
                        });

                        return;
                    }

                    var appTokenResult = new AuthorizationResults();
                    appTokenResult.Status = AuthorizationResultsStatus.Success;
                    appTokenResult.Token = FAKE_APP_TOKEN;

                    callback(true, true, appTokenResult);
                },
                () =>
                {
                    // Passes a null result when initialization reports an error.
                    callback(false, false, null);
                });
        }

        #endregion

        #region Registration

        /// <summary>
        /// Get registration code
        /// </summary>
        /// <param name="samlToken">SAML token</param>
        /// <param name="onSuccessCallback">The callback to execute after succesffully obtaining the registration code.</param>
        /// <param name="onErrorResponse">The callback if getting registration code throws an error.</param>
        public void GetRegistration(byte[] samlToken, Action<RegistrationModel> onSuccessCallback, Action<Exception> onErrorResponse = null)
        {
            var accessEnabler = AccessEnabler.Instance;

            accessEnabler.GetRegCode(
                ServerSettings.ActivationUrl,
                regCode =>                
                {                       
                    // Add the code to a RegistrationModel
                    var registration = new AlnebexRegistrationModel(regCode);

                    // Notify the app that the code is obtained
                    // It's  still going to have to handle the repetitive behavior of actually registering the user
                    onSuccessCallback.Invoke(registration);
                },
            accessEnablerException =>
                {
                    // The error callback is optional, so errors pass silently when none is given.
                    if (onErrorResponse != null)
                    {
                        onErrorResponse.Invoke(accessEnablerException);
                    }
                });
        }
        
        /// <summary>
        /// Slightly hacky way to convert a string (that is likely the result of a .ToString() on an XKonnector token)
        /// into the SAML data element that Adobe needs.
        /// </summary>
        /// <returns>The Text for Registration</returns>
        private string ToAuthSAMLDataElement(string token)
        {
            return new XElement( IIMService + "SAMLData", new XElement(IIMService + "samlToken", token)).ToString();
        }

        #endregion

        /// <summary>
        /// Notifies the authentication provider if the analytics events App Start Istance and Entry Point should or not be fired.
        /// a flag FirstTimeAuth is used to see if this is the first time the app is running.
        /// after that this method is called everytime the authentication status changes.
        /// there are 3 different cases:
        ///  - when the flag is true. state: app start. 
        ///  - when the user authenticates successfully. state: auth success. 
        ///  - when the user sign out. state: auth logout. 
        /// </summary>
        private bool FirstTimeAuth = true;
        /// <summary>
        /// Last authentication state and MVPD seen, compared on each call to detect a change.
        /// </summary>
        private bool CurrentlyIsAuth;
        private string CurrentMvpdId;

        /// <summary>
        /// A result with the MVPD, set only once authentication succeeded, counts as authenticated
        /// here, though a network refused it. The first call always sends a state-changed
        /// message. Later calls send a success message only on an unauthenticated-to-authenticated
        /// change, and a logout message only on the reverse. The state is then stored and the
        /// callback runs.
        /// </summary>
        protected virtual void PerformAnalyticsOnAuth(AuthorizationResults authResult, Action<AuthorizationResults> callback)
        {
            bool isAuthenticated = !string.IsNullOrEmpty(authResult.MvpdId);

            if (FirstTimeAuth)
            {
                FirstTimeAuth = false;

                Messenger.Default.Send(new AnalyticsAuthStateChangedMessage {IsAuth = isAuthenticated, ProviderName = authResult.MvpdId});
            }
            else if (!this.CurrentlyIsAuth && isAuthenticated)
            {
                Messenger.Default.Send(new AnalyticsAuthSuccessMessage
                {
                    IsAuth = isAuthenticated,
                    ProviderName = authResult.MvpdId,
                    // We only want to track the provider selection if we have an MVPD change/selection
                    TrackProvider = this.CurrentMvpdId != authResult.MvpdId,
                });
            }
            else if (this.CurrentlyIsAuth && !isAuthenticated)
            {
                Messenger.Default.Send(new AnalyticsAuthLogoutMessage());
            }
            
            this.CurrentlyIsAuth = isAuthenticated;
            this.CurrentMvpdId = authResult.MvpdId;

            // continue the flow
            callback(authResult);
        }

        #region Sign Out
        
        /// <summary>
        /// Sign the user out so the application no longer has access to protected content.
        /// </summary>
        /// <param name="action">The action to invoke after successfully signing out.</param>
        /// <param name="onException">The action to invoke if getting logging out throws an exception.</param>
        public virtual void SignOut(Action action, Action<Exception> onException)
        {
            AdobePassClientless.AccessEnabler.Instance.Logout(() =>
            {
                // send analytics logout event
                this.CurrentlyIsAuth = false;
                // Reset so the next sign-in counts as a provider selection in analytics.
                this.CurrentMvpdId = "";
                // Sent directly, because PerformAnalyticsOnAuth is skipped after CurrentlyIsAuth
                // is set false.
                Messenger.Default.Send(new AnalyticsAuthLogoutMessage());

                action();
            },
            (ex) =>
            {
                // onException must not be null, since it is invoked without a check.
                onException(ex);
            });
        }

        #endregion

        /// <summary>
        /// Notifies the authentication provider that the authentication status of the app has changed.
        /// </summary>
        /// <param name="action">The action to invoke after the authentication provider has finished its work.</param>
        public virtual void NotifyAuthenticationStatusChange(Action action)
        {
            // Does nothing of its own; the action runs synchronously.
            action();
        }

        #region Associate User

        public void AssociateUser(byte[] samlToken, string userName, string password, Action<bool, string> callback)
        {
            // Always reports success with an empty message.
            callback(true, "");
        }
        #endregion


        #region Helpers

        private void GetSelectedMVPDDisplayName(Action<string> onMvpdDisplayNameReady)
        {

            AccessEnabler accessEnabler = AccessEnabler.Instance;
            accessEnabler.AuthN(
                (authNToken) =>
                {
                    onMvpdDisplayNameReady(authNToken.MVPD);
                },
                (accessEnablerException) =>
                {
                    // Failed to get AuthNToken - unauthenticates
                    onMvpdDisplayNameReady(string.Empty);
                });
        }

        private void GetMvpdList(Action<IList<MvpdData>> onSuccess, Action<Exception> onError)
        {
            AlnebexService.Instance.GetMvpdList(onSuccess, onError);
        }

        /// <summary>
        /// Protected so only subclasses create instances.
        /// </summary>
        protected AlnebexAuthenticationProvider() { }

        #endregion

        /// <summary>
        /// Both properties are set by the injection framework, and ServerSettings must be set
        /// before any authorization or registration call.
        /// </summary>
        [Inject]
        public ISignedInGamersProvider SignedInGamersProvider { get; set; }

        [Inject]
        public IServerSettings ServerSettings { get; set; }

    }

    /// <summary>
    /// The initialized flag is static, so the access enabler is configured only once per process.
    /// </summary>
    public class AdobePassInitializer
    {
        private static bool initialized;

        /// <summary>
        /// Initializes the AdobePass Javascript JavascriptClient API with credentials.
        /// </summary>
        /// <param name="callback">The callback to initialize after the AdobePass Javascript Client API is initialized.</param>
        public static void Initialize(Action callback, Action onError)
        {
            // Initialize and set the static properties of the AdobePass javascipt client API.
            // This only needs to happen once per application session.
            if (!initialized)
            {
               // Resolved through IoC because this static class has no injected members.
               var serverSettings = IoC.Get<IServerSettings>();

               var accessEnabler = AccessEnabler.Instance;
               try
               {
                   accessEnabler.Initialize(
                       serverSettings.AdobePassRequestorId,
                       serverSettings.AdobePassEndPoint,
                       "YOUR_ADOBEPASS_PUBLIC_KEY",
                       "YOUR_ADOBEPASS_PRIVATE_KEY",
                       "Xbox 360");
               }
               catch
               {
                   // A failed initialization is reported through onError, not thrown to the caller.
                   onError();
                   return;
               }

                // Set only after Initialize returns, so a failed Initialize is retried on the next
                // call.
                initialized = true;
            }

            // The reason behind QueueUserWorkItem is to bubble the async call back
            // up the chain so the code can continue to run after being notified that initialization is complete.
            ThreadPool.QueueUserWorkItem((context) =>
            {
                // The callback runs on a thread-pool thread, not the caller's thread, even when
                // initialization was already done.
                callback();
            });
        }
    }
}
