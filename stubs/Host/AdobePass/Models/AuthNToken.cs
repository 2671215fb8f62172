// Stand-in for Adobe Pass clientless AdobePassClientless.Models.AuthNToken: the answer to an authentication check, naming the TV provider (MVPD) the account is signed in with.
namespace AdobePassClientless.Models
{
    /// <summary>
    /// Authentication token: the account is signed in with <see cref="MVPD"/>.
    /// </summary>
    public class AuthNToken
    {
        public AuthNToken(string mvpd)
        {
            this.MVPD = mvpd;
        }

        /// <summary>The TV provider's id.</summary>
        public string MVPD { get; private set; }
    }
}
