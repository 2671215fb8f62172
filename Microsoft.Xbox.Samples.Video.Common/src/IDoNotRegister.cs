namespace Microsoft.Xbox.Samples.Video.Common
{
    /// <summary>
    /// Marks a type that is kept out of automatic registration in the container.
    /// </summary>
    public interface IDoNotRegister
    {
    }
}
