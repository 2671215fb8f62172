// Stand-in for the video framework's CoreModel (Microsoft.Xbox.Samples.Video.Models): the base of the app's data models.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// The base of every data model.
    /// </summary>
    public abstract class CoreModel
    {
    }
}
