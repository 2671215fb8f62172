using System;
using System.Resources;

namespace Microsoft.Xbox.Samples.Video.Common
{
    /// <summary>
    /// IDoNotRegister marks this interface as one the container does not register.
    /// </summary>
    public interface IAppConfig : IDoNotRegister
    {
        /// <summary>
        /// Title of the Application, to be shown on the notification area
        /// </summary>
        string ApplicationDisplayName { get; }
        /// <summary>
        /// Application resource manager, helper to get localized string
        /// </summary>
        ResourceManager ResourcesManager { get; }
        /// <summary>
        /// Landing Page URL for the sample app
        /// </summary>
        Uri LandingPage { get; }
    }
}
