// Stand-in for Adobe Pass clientless AdobePassClientless.AccessEnabler (the TV-provider sign-in service): mints registration codes and refuses authentication, authorization and short media tokens until a test's own call to SignInForTest signs the account in (an MVPD that authorizes nothing refuses it at authentication as not authorized). Sends nothing.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using AdobePassClientless.Exceptions;
using AdobePassClientless.Models;
using ErrorCode = AdobePassClientless.Exceptions.AccessEnablerException.AccessEnablerErrorCode;

namespace AdobePassClientless
{
    /// <summary>
    /// The Adobe Pass clientless client. One per process; every answer comes back through a
    /// callback on a thread-pool thread, as the real client's web requests do, one answer at a time.
    /// The account starts signed out, and nothing but <see cref="SignInForTest"/> signs it in.
    /// </summary>
    public sealed class AccessEnabler
    {
        /// <summary>Text the service answers when no account is signed in.</summary>
        private const string NotAuthenticatedDetails = "User not Authenticated Error";

        /// <summary>Text the service answers when the signed-in account lacks the resource.</summary>
        private const string NotAuthorizedDetails = "User not Authorized Error";

        /// <summary>Letters of a registration code (no 0/O, 1/I/L, to be easy to type).</summary>
        private const string RegCodeAlphabet = "ABCDEFGHJKMNPQRSTUVWXYZ23456789";

        private static readonly AccessEnabler instance = new AccessEnabler();

        private readonly object sync = new object();

        /// <summary>Held while a callback runs, so that answers never overlap.</summary>
        private static readonly object answering = new object();

        // Sign-in state; read and written only under sync.
        private string signedInMvpd;
        private readonly HashSet<string> authorizedResources = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private byte[] xboxSaml;

        private AccessEnabler()
        {
        }

        /// <summary>The one client of this process.</summary>
        public static AccessEnabler Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The console's SAML token sent with requests. Kept, not checked.
        /// </summary>
        public byte[] XboxSaml
        {
            get { lock (this.sync) { return this.xboxSaml; } }
            set { lock (this.sync) { this.xboxSaml = value; } }
        }

        /// <summary>
        /// Configures the client with the requestor id, the service endpoint, the key pair and the
        /// device type. The stand-in needs none of them and makes no request.
        /// </summary>
        public void Initialize(string requestorId, string endpoint, string publicKey, string privateKey, string deviceType)
        {
        }

        /// <summary>
        /// Signs the account in with <paramref name="mvpd"/>, authorized for the given resource ids
        /// (compared without regard to case; the app asks for the network name in upper case).
        /// With none, the MVPD refuses the account (AuthN answers NotAuthorized). Replaces any
        /// earlier sign-in. For tests only: nothing in the app, the host or the data
        /// calls it.
        /// </summary>
        public void SignInForTest(string mvpd, params string[] authorizedResourceIds)
        {
            if (string.IsNullOrEmpty(mvpd))
            {
                throw new ArgumentException("An MVPD id is required.", "mvpd");
            }

            lock (this.sync)
            {
                this.signedInMvpd = mvpd;
                this.authorizedResources.Clear();
                foreach (string resourceId in authorizedResourceIds ?? new string[0])
                {
                    if (!string.IsNullOrEmpty(resourceId))
                    {
                        this.authorizedResources.Add(resourceId);
                    }
                }
            }
        }

        /// <summary>
        /// Authentication check: answers the signed-in MVPD, NotAuthenticated, or NotAuthorized
        /// when the MVPD authorizes the account for nothing.
        /// </summary>
        public void AuthN(Action<AuthNToken> onSuccess, Action<AccessEnablerException> onError)
        {
            string mvpd;
            bool refused;
            lock (this.sync)
            {
                mvpd = this.signedInMvpd;
                refused = this.authorizedResources.Count == 0;
            }

            if (mvpd == null)
            {
                Answer(onError, new AccessEnablerException(ErrorCode.NotAuthenticated, NotAuthenticatedDetails));
                return;
            }

            if (refused)
            {
                Answer(onError, new AccessEnablerException(ErrorCode.NotAuthorized, NotAuthorizedDetails));
                return;
            }

            Answer(onSuccess, new AuthNToken(mvpd));
        }

        /// <summary>
        /// Authorization check for one resource: answers when the signed-in account is authorized
        /// for it; NotAuthenticated when signed out, NotAuthorized otherwise. The rating is not
        /// checked.
        /// </summary>
        public void AuthZ(string resourceId, string rating, ContentRatingType ratingType, Action<AuthZToken> onSuccess, Action<AccessEnablerException> onError)
        {
            AccessEnablerException refusal = this.CheckAuthorized(resourceId, out string mvpd);
            if (refusal != null)
            {
                Answer(onError, refusal);
                return;
            }

            Answer(onSuccess, new AuthZToken());
        }

        /// <summary>
        /// Short media token for one resource, refused as <see cref="AuthZ"/> refuses. The token is
        /// base64 of UTF-8 text naming the resource, the MVPD, the time and a nonce.
        /// </summary>
        public void ShortMediaToken(string resourceId, string rating, ContentRatingType ratingType, Action<MediaToken> onSuccess, Action<AccessEnablerException> onError)
        {
            AccessEnablerException refusal = this.CheckAuthorized(resourceId, out string mvpd);
            if (refusal != null)
            {
                Answer(onError, refusal);
                return;
            }

            string text = string.Format(
                "resource={0};mvpd={1};issued={2:yyyy-MM-ddTHH:mm:ssZ};nonce={3:N}",
                resourceId,
                mvpd,
                DateTime.UtcNow,
                Guid.NewGuid());
            Answer(onSuccess, new MediaToken(Convert.ToBase64String(Encoding.UTF8.GetBytes(text))));
        }

        /// <summary>
        /// Mints a registration code (6 or 7 random characters) to be entered at
        /// <paramref name="registrationUrl"/>. Entering it signs nothing in here.
        /// </summary>
        public void GetRegCode(string registrationUrl, Action<RegCode> onSuccess, Action<AccessEnablerException> onError)
        {
            int length = RandomNumberGenerator.GetInt32(6, 8);
            var code = new StringBuilder(length);
            for (int i = 0; i < length; i++)
            {
                code.Append(RegCodeAlphabet[RandomNumberGenerator.GetInt32(RegCodeAlphabet.Length)]);
            }

            Answer(onSuccess, new RegCode(code.ToString(), registrationUrl));
        }

        /// <summary>
        /// Signs the account out, then calls <paramref name="onSuccess"/>.
        /// </summary>
        public void Logout(Action onSuccess, Action<Exception> onError)
        {
            lock (this.sync)
            {
                this.signedInMvpd = null;
                this.authorizedResources.Clear();
            }

            Answer(onSuccess);
        }

        /// <summary>
        /// Null when the account is signed in and authorized for the resource, else the refusal.
        /// </summary>
        private AccessEnablerException CheckAuthorized(string resourceId, out string mvpd)
        {
            lock (this.sync)
            {
                mvpd = this.signedInMvpd;
                if (mvpd == null)
                {
                    return new AccessEnablerException(ErrorCode.NotAuthenticated, NotAuthenticatedDetails);
                }

                if (resourceId == null || !this.authorizedResources.Contains(resourceId))
                {
                    return new AccessEnablerException(ErrorCode.NotAuthorized, NotAuthorizedDetails);
                }

                return null;
            }
        }

        /// <summary>
        /// Calls back on a thread-pool thread, as the real client does when its request returns, once
        /// no other answer's callback is running.
        /// </summary>
        private static void Answer<T>(Action<T> callback, T value)
        {
            Answer(callback == null ? null : () => callback(value));
        }

        private static void Answer(Action callback)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                lock (answering)
                {
                    if (callback != null)
                    {
                        callback();
                    }
                }
            });
        }
    }
}
