namespace Microsoft.Xbox.Samples.Video.Controls.GamePad
{
    /// <summary>
    /// A control that decides itself where the focus goes when it is given the focus.
    /// </summary>
    public interface IFocusable
    {
        bool Focus();
    }
}
