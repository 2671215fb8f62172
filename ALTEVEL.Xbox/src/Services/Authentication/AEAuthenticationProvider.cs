namespace ALTEVEL.Xbox.Services.Authentication
{
    using ZalsaTia.Services;
    using Microsoft.Xbox.Samples.Video.Services;

    /// <summary>
    /// Class that provides services for authentication and authorization.
    /// </summary>
    public class AEAuthenticationProvider : AlnebexAuthenticationProvider, IAppServiceEarlyStart
    {
        /// <summary>
        /// Start the app service. Intentionally left blank.
        /// </summary>
        public void StartService()
        {
        }

        /// <summary>
        /// Stop the app service. Intentionally left blank.
        /// </summary>
        public void StopService()
        {
        }
    }
}
