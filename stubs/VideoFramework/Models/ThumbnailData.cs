// Stand-in for the video framework's ThumbnailData (Microsoft.Xbox.Samples.Video.Models): the keyframe thumbnails of a video; the player reads its interval and URL pattern.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The keyframe thumbnails of a video.
    /// </summary>
    public class ThumbnailData
    {
        /// <summary>Seconds between keyframe thumbnails.</summary>
        public double Frequency { get; set; }

        /// <summary>The thumbnails' URL pattern.</summary>
        public string Template { get; set; }
    }
}
