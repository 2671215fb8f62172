namespace Microsoft.Xbox.Samples.Video.Common
{
    /// <summary>
    /// Marks a class the container builds once: every request for it, or for an interface mapped to
    /// it, gets the same instance.
    /// </summary>
    public interface ISingleton
    {
    }
}
