// Stand-in for Silverlight's System.Windows.Input.FocusManager: tells which element has the focus.
namespace System.Windows.Input
{
    /// <summary>
    /// Knows the one element that has the focus. Nothing has it until an element takes it.
    /// </summary>
    public static class FocusManager
    {
        /// <summary>
        /// The element that has the focus; set by the element that takes it.
        /// </summary>
        internal static object FocusedElement { get; set; }

        public static object GetFocusedElement()
        {
            return FocusedElement;
        }
    }
}
