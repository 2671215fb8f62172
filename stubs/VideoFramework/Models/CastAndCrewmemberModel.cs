// Stand-in for the video framework's CastAndCrewmemberModel (Microsoft.Xbox.Samples.Video.Models): a person of a catalog item's cast or crew; the app lists them but reads nothing from them.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// A member of the cast or crew.
    /// </summary>
    public class CastAndCrewmemberModel
    {
    }
}
