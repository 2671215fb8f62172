// Stand-in for Silverlight's System.Windows.Media.VisualTreeHelper: walks the tree of elements.
namespace System.Windows.Media
{
    /// <summary>
    /// Reads the tree the elements form.
    /// </summary>
    public static class VisualTreeHelper
    {
        /// <summary>
        /// Returns the element that holds the given one, or null when it has none or is not an element.
        /// </summary>
        public static DependencyObject GetParent(DependencyObject reference)
        {
            if (reference == null)
            {
                throw new ArgumentNullException("reference");
            }

            FrameworkElement element = reference as FrameworkElement;
            return element == null ? null : element.Parent;
        }
    }
}
