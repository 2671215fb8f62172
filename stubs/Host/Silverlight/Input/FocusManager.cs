// Stand-in for Silverlight's System.Windows.Input.FocusManager and MouseEventArgs: which element has the focus.
namespace System.Windows.Input
{
    /// <summary>
    /// Knows the one element that has the focus (Control.Focus gives it). Nothing has it until an
    /// element takes it.
    /// </summary>
    public static class FocusManager
    {
        private static UIElement focused;

        public static object GetFocusedElement()
        {
            return focused;
        }

        /// <summary>
        /// Moves the focus: LostFocus bubbles from the old element, then GotFocus from the new one.
        /// </summary>
        internal static void SetFocusedElement(UIElement element)
        {
            UIElement old = focused;
            if (old == element)
            {
                return;
            }

            focused = element;
            if (old != null)
            {
                old.RaiseFocusEvent(false);
            }

            if (element != null && focused == element)
            {
                element.RaiseFocusEvent(true);
            }
        }
    }

    public class MouseEventArgs : RoutedEventArgs
    {
    }
}
