// Stand-in for the console's media pieces the player uses: Silverlight's LicenseAcquirer (DRM licences; the stand-in streams need none) and the Xbox 360 console's background MusicPlayer. LicenseAcquirer is System.Windows.Media's on the console; it is declared in Microsoft.Xbox.Media because that is the media namespace its caller (003 PlayerViewModel) imports.
namespace Microsoft.Xbox.Media
{
    /// <summary>
    /// Gets the licence of protected media. The stand-in streams are not protected: nothing to do.
    /// </summary>
    public class LicenseAcquirer
    {
    }

    /// <summary>
    /// The console's background music (none plays here): Pause and Resume only record the state.
    /// </summary>
    public static class MusicPlayer
    {
        private static volatile bool isPaused;

        /// <summary>
        /// True between Pause and Resume.
        /// </summary>
        public static bool IsPaused
        {
            get { return isPaused; }
        }

        public static void Pause()
        {
            isPaused = true;
        }

        public static void Resume()
        {
            isPaused = false;
        }
    }
}
