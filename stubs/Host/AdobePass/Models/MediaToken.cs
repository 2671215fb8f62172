// Stand-in for Adobe Pass clientless AdobePassClientless.Models.MediaToken: the short media token handed to the video server for one authorized resource (base64 text).
namespace AdobePassClientless.Models
{
    /// <summary>
    /// Short media token for one authorized resource.
    /// </summary>
    public class MediaToken
    {
        public MediaToken(string token)
        {
            this.Token = token;
        }

        /// <summary>The token, base64 of UTF-8 text (the player decodes it with Convert.FromBase64String).</summary>
        public string Token { get; private set; }
    }
}
