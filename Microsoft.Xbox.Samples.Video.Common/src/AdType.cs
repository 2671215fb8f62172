namespace Microsoft.Xbox.Samples.Video.Common
{
    /// <summary>
    /// Ad types relevant to the sample
    /// </summary>
    public enum AdType
    {
        /// <summary>
        /// Off means no ads are played.
        /// </summary>
        Off,
        Progressive,
        Smooth
    }
}
