// Stand-in for the Xbox 360 console's Microsoft.Xbox.Input.InputModality: whether the user drives the app by Kinect or by controller.
namespace Microsoft.Xbox.Input
{
    /// <summary>
    /// The kind of input the user is using.
    /// </summary>
    public enum InputModality
    {
        Kinect,
        Controller
    }
}
