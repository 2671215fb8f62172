/*
 * Supplies the prefix that the inherited deep-link launch logic uses for this app.
 */
using ZalsaTia.Services;

namespace ALTEVEL.Xbox.Services.DeepLinking
{
    public class AEDeepLinkLaunchService : AlnebexDeepLinkLaunchService
    {
        protected override string AppPrefix
        {
            get { return "aetvplus"; }
        }
    }
}
