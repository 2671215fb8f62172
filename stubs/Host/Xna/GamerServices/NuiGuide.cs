// Stand-in for the Xbox 360 console's guide (Microsoft.Xna.Framework.GamerServices.NuiGuide): it is never shown here; what would open it is answered as cancelled (the parent's pass-code prompt too, unless a test answers it).
using System;
using System.Windows.Threading;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class NuiGuide
    {
        /// <summary>
        /// Whether the guide covers the app: never here.
        /// </summary>
        public static bool IsVisible
        {
            get { return false; }
        }

        /// <summary>
        /// Opens the Kinect troubleshooter: closed at once here.
        /// </summary>
        public static void ShowTroubleshooting()
        {
        }

        /// <summary>
        /// How many times the parent's pass-code prompt was opened.
        /// </summary>
        public static int PasscodePromptsShown { get; set; }

        /// <summary>
        /// Test seam: what the pass-code prompt answers. False (the default) is the user cancelling;
        /// true is the parent entering the right pass code.
        /// </summary>
        public static bool PasscodeAnswer { get; set; }

        /// <summary>
        /// Opens the parent's pass-code prompt; its answer (true when the right pass code was
        /// entered) comes later on the UI dispatcher.
        /// </summary>
        public static void ShowPasscodePrompt(Action<bool> onAnswered)
        {
            PasscodePromptsShown++;
            Console.Out.WriteLine("guide: pass code asked, " + (PasscodeAnswer ? "entered" : "cancelled"));
            bool answer = PasscodeAnswer;
            Dispatcher.Current.BeginInvoke(() => onAnswered(answer));
        }

        /// <summary>
        /// Raised when the controller-required prompt closes.
        /// </summary>
        public static event EventHandler<NuiControllerRequiredCompletedEventArgs> ShowControllerRequiredCompleted;

        /// <summary>
        /// Asks the Kinect user (by tracking id) to pick up a controller: answered as cancelled here.
        /// </summary>
        public static void ShowControllerRequiredAsync(int trackingId, object userState)
        {
            var handler = ShowControllerRequiredCompleted;
            if (handler != null)
            {
                handler(null, new NuiControllerRequiredCompletedEventArgs { Cancelled = true });
            }
        }
    }

    public class NuiControllerRequiredCompletedEventArgs : EventArgs
    {
        public bool Cancelled { get; set; }
    }
}
