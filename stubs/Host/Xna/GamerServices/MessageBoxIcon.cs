// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices.MessageBoxIcon: the icon of a system message box.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// The icon a system message box shows.
    /// </summary>
    public enum MessageBoxIcon
    {
        None
    }
}
