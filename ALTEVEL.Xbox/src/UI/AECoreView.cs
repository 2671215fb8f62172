using ZalsaTia.UI;

namespace ALTEVEL.Xbox.UI
{
    /// <summary>
    /// Base class for the app's pages
    /// </summary>
    public class AECoreView : AlnebexCoreView
    {
        /// <summary>
        /// Adds nothing to AlnebexCoreView yet; pages derive from it so shared behaviour can go
        /// here.
        /// </summary>
        public AECoreView()
        {
        }
    }
}
