// Stand-in for Silverlight's System.Windows routed-event arguments and handlers, with the Xbox 360 console's gamepad event arguments.
namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);

    /// <summary>
    /// The arguments of an event that travels up the tree; OriginalSource is where it started.
    /// </summary>
    public class RoutedEventArgs : EventArgs
    {
        public RoutedEventArgs()
        {
        }

        public object OriginalSource { get; internal set; }
    }

    public class ExceptionRoutedEventArgs : RoutedEventArgs
    {
        public ExceptionRoutedEventArgs(Exception errorException)
        {
            this.ErrorException = errorException;
        }

        public Exception ErrorException { get; private set; }
    }

    /// <summary>
    /// The buttons of the console's controller.
    /// </summary>
    public enum GamePadButton
    {
        A,
        B,
        X,
        Y,
        C,
        Start,
        Back,
        LeftShoulder,
        RightShoulder,
        LeftStick,
        RightStick,
        DPadUp,
        DPadDown,
        DPadLeft,
        DPadRight,
    }

    public enum GamePadSide
    {
        Left,
        Right,
    }

    public class GamePadButtonEventArgs : RoutedEventArgs
    {
        public GamePadButtonEventArgs(GamePadButton button)
        {
            this.Button = button;
        }

        public GamePadButton Button { get; private set; }

        public bool Handled { get; set; }
    }

    /// <summary>
    /// A thumbstick's position, each axis from -1 to 1.
    /// </summary>
    public class GamePadThumbStickMovedEventArgs : RoutedEventArgs
    {
        public GamePadThumbStickMovedEventArgs(GamePadSide side, double xPosition, double yPosition)
        {
            this.Side = side;
            this.XPosition = xPosition;
            this.YPosition = yPosition;
        }

        public GamePadSide Side { get; private set; }

        public double XPosition { get; private set; }

        public double YPosition { get; private set; }

        public bool Handled { get; set; }
    }
}
