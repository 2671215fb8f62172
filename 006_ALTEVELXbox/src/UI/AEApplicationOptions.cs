namespace ALTEVEL.Xbox.UI
{
    using SeldaRel.Model;
    using ZalsaTia.UI;
    using Microsoft.Xbox.Samples.Video.Model;

    /// <summary>
    /// Application options class.
    /// </summary>
    public class AEApplicationOptions : AlnebexApplicationOptions
    {
    }
}
