// Stand-in for the Xbox 360 console's guide (Microsoft.Xna.Framework.GamerServices.NuiGuide): it is never shown here; what would open it is answered as cancelled.
namespace Microsoft.Xna.Framework.GamerServices
{
    public static class NuiGuide
    {
        /// <summary>
        /// Whether the guide covers the app: never here.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Opens the Kinect troubleshooter: closed at once here.
        /// </summary>
        public static void ShowTroubleshooting()
        {
        }
    }
}
