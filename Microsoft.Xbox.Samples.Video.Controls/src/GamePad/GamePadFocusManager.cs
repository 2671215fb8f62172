using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xbox.Samples.Video.Common.Helpers;

namespace Microsoft.Xbox.Samples.Video.Controls.GamePad
{
    /// <summary>
    /// Moves the controller's focus, and keeps the index of the item a list or grid had focused.
    /// </summary>
    public static class GamePadFocusManager
    {
        public static readonly DependencyProperty FocusIndexProperty =
            DependencyProperty.RegisterAttached("FocusIndex", typeof(int), typeof(GamePadFocusManager), new PropertyMetadata(-1));

        /// <summary>
        /// Gives the element the focus: an IFocusable decides itself, a control takes it, any other
        /// element passes it to the first control inside it that takes it.
        /// </summary>
        public static bool FocusOn(DependencyObject element)
        {
            var focusable = element as IFocusable;
            if (focusable != null)
            {
                return focusable.Focus();
            }

            var control = element as Control;
            if (control != null && control.Focus())
            {
                return true;
            }

            return element != null && element.FindChildrenOfType<Control>().Any(c => c.Focus());
        }

        /// <summary>
        /// Gives the focus to where a page starts: the first control inside it that takes it.
        /// </summary>
        public static bool SetFocusOnStartFocus(DependencyObject element)
        {
            return element != null && element.FindChildrenOfType<Control>().Any(c => c.Focus());
        }

        /// <summary>
        /// The saved index of the focused item; negative when none was saved.
        /// </summary>
        public static int GetFocusIndex(DependencyObject element)
        {
            return (int)element.GetValue(FocusIndexProperty);
        }

        public static void SetFocusIndex(DependencyObject element, int index)
        {
            element.SetValue(FocusIndexProperty, index);
        }
    }
}
