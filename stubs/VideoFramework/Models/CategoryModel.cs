// Stand-in for the video framework's CategoryModel (Microsoft.Xbox.Samples.Video.Models): a category of a catalog item; the app lists them but reads nothing from them.
namespace Microsoft.Xbox.Samples.Video.Models
{
    /// <summary>
    /// A category of a catalog item.
    /// </summary>
    public class CategoryModel
    {
    }
}
