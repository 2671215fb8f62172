// Stand-in for the video framework's GlobalVuiAppService (Microsoft.Xbox.Samples.Video.Services.VuiApp): the app-wide voice-command service; voice needs a Kinect, and none is attached here.
namespace Microsoft.Xbox.Samples.Video.Services.VuiApp
{
    public static class GlobalVuiAppService
    {
        /// <summary>
        /// Whether the app takes voice commands: not without a Kinect.
        /// </summary>
        public static bool SupportVuiService
        {
            get { return false; }
        }
    }
}
