/*
 * Wraps the XNA GamerServices MessageBox: callers set Title, Text, Icon and ButtonStrings, then
 * call Show, which validates them and starts opening the box asynchronously. When Kinect is the
 * current input modality and an engaged user exists, the box opens for that user's tracking id;
 * otherwise it opens for a plain player index. Show returns as soon as the open is started and
 * does not report which button was chosen.
 */
using Microsoft.Xna.Framework.GamerServices;
using System;
using System.Collections.Generic;
using Microsoft.Xbox.Input;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Simple helper to show Xbox-compliant message boxes. 
    /// </summary>
    public class MessageBoxHelper
    {
        /// <summary>
        /// Sentinel compared with the engaged user's PlayerIndex; when they match, Show uses the
        /// caller's playerIndex instead.
        /// </summary>
        private const int NoPlayerIndex = 254;

        public string Title { get; set; }
        public string Text { get; set; }
        public MessageBoxIcon Icon { get; set; }
        public List<string> ButtonStrings { get; set; }
        
        public MessageBoxHelper()
        {
            ButtonStrings = new List<string>();
            Icon = MessageBoxIcon.None;
        }

        /// <summary>
        /// If Kinect is active, open the message box for the engaged Kinect user.
        /// Otherwise, use given index (default is 0).
        /// </summary>
        /// <param name="playerIndex"></param>
        public void Show(int playerIndex)
        {
            // Validation happens before any box is built, so an empty Title or Text, or a list
            // with no buttons, throws and nothing opens.
            if (string.IsNullOrEmpty(Title) ||
                string.IsNullOrEmpty(Text) ||
                ButtonStrings.Count == 0)
            {
                throw new InvalidOperationException("Title, Text, and at least one button string must be set!");
            }

            MessageBox mb = new MessageBox()
                {
                    Title = Title,
                    Text = Text,
                    Icon = Icon,
                    Buttons = ButtonStrings
                };

            // Both conditions are needed: Kinect modality with no engaged user takes the plain
            // player-index path below.
            if (Kinect.CurrentInputModality == InputModality.Kinect && Kinect.EngagedUserInformation != null)
            {
                if (Kinect.EngagedUserInformation.PlayerIndex != NoPlayerIndex)
                {
                    mb.OpenAsync(Kinect.EngagedUserInformation.TrackingId,
                        Kinect.EngagedUserInformation.PlayerIndex);
                }
                else
                {
                    mb.OpenAsync(Kinect.EngagedUserInformation.TrackingId,
                        playerIndex);
                }
            }
            else
            {
                mb.OpenAsync(playerIndex);
            }
        }

        public void Show()
        {
            // Uses player index 0 whenever Kinect is not supplying an engaged user's index.
            Show(0);
        }
    }
}
