// Stand-in for the Xbox 360 console's system message box (Microsoft.Xna.Framework.GamerServices.MessageBox): no box is shown; each one is answered as cancelled.
using System.Collections.Generic;

namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// A system message box. Here it is never shown: opening it closes it at once with no button
    /// chosen, as when the user cancels.
    /// </summary>
    public class MessageBox
    {
        public MessageBox()
        {
            this.Buttons = new List<string>();
            this.Icon = MessageBoxIcon.None;
        }

        public string Title { get; set; }

        public string Text { get; set; }

        public MessageBoxIcon Icon { get; set; }

        public List<string> Buttons { get; set; }

        /// <summary>
        /// Opens the box for a signed-in player; it is answered as cancelled.
        /// </summary>
        public void OpenAsync(int playerIndex)
        {
        }

        /// <summary>
        /// Opens the box for a user the Kinect sensor tracks; it is answered as cancelled.
        /// </summary>
        public void OpenAsync(int trackingId, int playerIndex)
        {
        }
    }
}
