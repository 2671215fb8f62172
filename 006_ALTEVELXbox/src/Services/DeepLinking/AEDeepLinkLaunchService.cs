using Microsoft.Xbox.Samples.Video.Services.DeepLinking;
using Microsoft.Xbox.Samples.Video.Services.Logging;
using Microsoft.Xbox.Samples.Video.Services.Messages;
using GalaSoft.MvvmLight.Messaging;
using ZalsaTia.Services;
using ZalsaTia.Services.DeepLinking;

namespace ALTEVEL.Xbox.Services.DeepLinking
{
    /// <summary>
    /// Deep links for this app are recognized by the "aetvplus" prefix.
    /// </summary>
    public class AEDeepLinkLaunchService : AlnebexDeepLinkLaunchService
    {
        protected override string AppPrefix
        {
            get { return "aetvplus"; }
        }
    }
}
