// Stand-in for the video framework's ProgramModel (Microsoft.Xbox.Samples.Video.Models): a catalog item that plays, with its length.
using System;

namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// An item that can be played.
    /// </summary>
    public abstract class ProgramModel : MediaContentModel
    {
        public abstract TimeSpan Duration { get; set; }
    }
}
