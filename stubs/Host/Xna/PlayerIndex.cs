// Stand-in for XNA's Microsoft.Xna.Framework.PlayerIndex: the console's controller slots.
namespace Microsoft.Xna.Framework
{
    /// <summary>
    /// A controller slot; a profile signed in on that controller has that player index (0 to 3).
    /// </summary>
    public enum PlayerIndex
    {
        One,
        Two,
        Three,
        Four
    }
}
