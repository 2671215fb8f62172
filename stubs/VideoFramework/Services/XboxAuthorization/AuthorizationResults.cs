// Stand-in for the video framework's AuthorizationResults (Microsoft.Xbox.Samples.Video.Services.XboxAuthorization): the outcome of a TV-provider authorization, with the token and the provider's details.
using System.Collections.Generic;

namespace Microsoft.Xbox.Samples.Video.Services.XboxAuthorization
{
    /// <summary>
    /// The status, the token, the TV provider (MVPD), the token of each network authorized, and
    /// other details (such as "ErrorDetail").
    /// </summary>
    public class AuthorizationResults
    {
        public AuthorizationResults()
        {
            Networks = new Dictionary<string, object>();
            Properties = new Dictionary<string, object>();
        }

        public AuthorizationResultsStatus Status { get; set; }

        public string Token { get; set; }

        public string MvpdId { get; set; }

        public Dictionary<string, object> Networks { get; private set; }

        public Dictionary<string, object> Properties { get; private set; }
    }
}
