// Stand-in for the video framework's ThumbnailData (Microsoft.Xbox.Samples.Video.Models): the keyframe thumbnails of a video; the app's models hold it but read nothing from it.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The keyframe thumbnails of a video.
    /// </summary>
    public class ThumbnailData
    {
    }
}
