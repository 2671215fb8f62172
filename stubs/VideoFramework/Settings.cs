// Stands in for the video framework's static Settings class (Microsoft.Xbox.Samples.Video.Settings). It is built into part 002 (linked by its project), not into the VideoFramework project, because it holds 002's IAppConfig and 002's Localization reads it: in VideoFramework the two projects would need each other.
using Microsoft.Xbox.Samples.Video.Common;

namespace Microsoft.Xbox.Samples.Video
{
    /// <summary>
    /// The framework's application-wide settings.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// The app's configuration; the app sets it when it starts.
        /// </summary>
        public static IAppConfig CurrentConfiguration { get; set; }
    }
}
