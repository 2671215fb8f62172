namespace ALTEVEL.Xbox.UI
{
    using ZalsaTia.UI;

    /// <summary>
    /// Application options class.
    /// </summary>
    public class AEApplicationOptions : AlnebexApplicationOptions
    {
    }
}
