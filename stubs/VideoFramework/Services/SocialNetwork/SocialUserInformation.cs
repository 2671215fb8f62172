// Stand-in for the video framework's social user information (Microsoft.Xbox.Samples.Video.Services.SocialNetwork): who asked to share.
namespace Microsoft.Xbox.Samples.Video.Services.SocialNetwork
{
    /// <summary>
    /// The controller slot of the user who asked to share; 254 when that user has none.
    /// </summary>
    public class SocialUserInformation
    {
        public int PlayerIndex { get; set; }
    }
}
