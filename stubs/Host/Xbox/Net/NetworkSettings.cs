// Stand-in for the Xbox 360 console's Microsoft.Xbox.Net.NetworkSettings: the base URL of the console's services, read from the XBOX_SERVICE_ENDPOINT environment variable.
using System;

namespace Microsoft.Xbox.Net
{
    /// <summary>
    /// The console's network settings.
    /// </summary>
    public static class NetworkSettings
    {
        /// <summary>
        /// Names the environment variable that overrides the service endpoint.
        /// </summary>
        private const string ActiveServiceEndpointVariable = "XBOX_SERVICE_ENDPOINT";

        /// <summary>
        /// The endpoint used when the variable is not set: the stand-in server on this machine.
        /// </summary>
        private const string DefaultActiveServiceEndpoint = "http://127.0.0.1:8765/activeservices";

        /// <summary>
        /// The base URL of the console's active services; read on each call.
        /// </summary>
        public static string ActiveServiceEndpoint
        {
            get
            {
                string value = Environment.GetEnvironmentVariable(ActiveServiceEndpointVariable);
                return string.IsNullOrEmpty(value) ? DefaultActiveServiceEndpoint : value;
            }
        }
    }
}
