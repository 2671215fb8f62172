// Stand-in for the Xbox 360 console's Microsoft.Xbox.Input.Kinect: the Kinect sensor's state; no Kinect is attached here, so input is by controller.
using System;

namespace Microsoft.Xbox.Input
{
    /// <summary>
    /// The Kinect sensor's state.
    /// </summary>
    public static class Kinect
    {
        static Kinect()
        {
            CurrentInputModality = InputModality.Controller;
        }

        /// <summary>
        /// The input the user is using: Controller, since no Kinect is attached.
        /// </summary>
        public static InputModality CurrentInputModality { get; internal set; }

        /// <summary>
        /// The user the sensor has engaged, or null when there is none.
        /// </summary>
        public static KinectUserInformation EngagedUserInformation { get; internal set; }

        /// <summary>
        /// The user switched between Kinect and controller: never here, with no Kinect attached.
        /// </summary>
        public static event EventHandler<InputModalityChangedEventArgs> InputModalityChanged;
    }

    public class InputModalityChangedEventArgs : EventArgs
    {
    }
}
