// Stand-in for the video framework's ISocialNetworkPostInvoker (Microsoft.Xbox.Samples.Video.Services.SocialNetwork): sharing to the profile's social network.
using System;
using Microsoft.Xbox.Samples.Video.Models;

namespace Microsoft.Xbox.Samples.Video.Services.SocialNetwork
{
    /// <summary>
    /// Shares catalog items to the social network.
    /// </summary>
    public interface ISocialNetworkPostInvoker
    {
        /// <summary>
        /// Whether sharing can be offered now.
        /// </summary>
        bool AllowSocialNetworkAccess();

        /// <summary>
        /// Posts a link to the item for the user who asked (eventArgs tells who, when it can).
        /// </summary>
        void PostToFacebook(MediaContentModel model, EventArgs eventArgs);
    }
}
