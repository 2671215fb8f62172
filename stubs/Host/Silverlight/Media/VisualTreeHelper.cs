// Stand-in for Silverlight's System.Windows.Media.VisualTreeHelper: walks the tree of elements (logical and visual trees are the same here).
namespace System.Windows.Media
{
    /// <summary>
    /// Reads the tree the elements form: an element's children are its content, panel children,
    /// item containers and what its templates made.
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

        public static int GetChildrenCount(DependencyObject reference)
        {
            FrameworkElement element = reference as FrameworkElement;
            return element == null ? 0 : element.Children.Count;
        }

        public static DependencyObject GetChild(DependencyObject reference, int childIndex)
        {
            FrameworkElement element = reference as FrameworkElement;
            if (element == null || childIndex < 0 || childIndex >= element.Children.Count)
            {
                throw new ArgumentOutOfRangeException("childIndex");
            }

            return element.Children[childIndex];
        }
    }
}
