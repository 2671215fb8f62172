using System;
using Microsoft.Xbox.Samples.Video.Common;
using Microsoft.Xbox.Samples.Video.Common.Resources;


namespace ALTEVEL.Xbox
{
    /// <summary>
    /// Holds configuration resources for the app. ie. Application name and various URIs for app defined pages. If you are
    /// starting your own video app, this is the file you should customize to update the name of the app and other properties
    /// </summary>
    public class Configuration : IAppConfig, IDoNotRegister
    {
        /// <summary>
        /// Created lazily on first access and then reused.
        /// </summary>
        System.Resources.ResourceManager resourcesManager;

        /// <summary>
        /// Gets the resources manager to localize strings in xaml.
        /// </summary>
        /// <value>
        /// The resources manager.
        /// </value>
        public System.Resources.ResourceManager ResourcesManager
        {
            get 
            {
                if (resourcesManager == null)
                {
                    // Loads the "AEStrings" resource set from the GAME:\ root.
                    resourcesManager = Localization.CreateResourceManager("AEStrings", "GAME:\\");
                }
                return resourcesManager;
            }
        }

        /// <summary>
        /// Gets the name of the application to display
        /// </summary>
        public string ApplicationDisplayName
        {
            // Looked up on every read, so it follows the current localization.
            get { return Localization.GetByLocalizationKey("ApplicationDisplayName"); }
        }

        /// <summary>
        /// Gets the landing page uri
        /// </summary>
        public Uri LandingPage
        {
            // The assembly-qualified component path must match the assembly name and the XAML
            // location of the landing view.
            get { return new Uri("/AEXbox;component/UI/VodLandingPage/VodLandingPageView.xaml", UriKind.Relative); }
        }
    }
}
