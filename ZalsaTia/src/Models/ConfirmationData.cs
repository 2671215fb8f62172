/*
 * Describes a confirmation prompt: its title, its message, the action to run on confirm, and an
 * option that decides whether that action also serves as the back action.
 */
namespace ZalsaTia.Models
{
    using System;
    public class ConfirmationData
    {
        public string Title { get; set; }
        public string Message { get; set; }
        public Action ActionOnConfirm { get; set; }

        public ConfirmOptions ConfirmOption { get; set; }
        /// <summary>
        /// Returns ActionOnConfirm only when ConfirmOption is NavigationAction; for every other
        /// option it is null.
        /// </summary>
        public Action BackAction
        {
            get
            {
                if (ConfirmOption == ConfirmOptions.NavigationAction)
                {
                    return ActionOnConfirm;
                }
                else
                {
                    return null;
                }
            }
        }
    }
}
