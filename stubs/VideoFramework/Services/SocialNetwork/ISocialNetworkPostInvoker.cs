// Stand-in for the video framework's ISocialNetworkPostInvoker (Microsoft.Xbox.Samples.Video.Services.SocialNetwork): sharing to the profile's social network.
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
    }
}
