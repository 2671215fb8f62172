using System;
using System.Windows;
using System.Windows.Media;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
    /// <summary>
    /// Queries over the visual tree.
    /// </summary>
    public static class VisualTreeQueryHelper
    {
        /// <summary>
        /// Visits the start element and then each of its visual parents up to the root; the climb
        /// stops as soon as visit returns false.
        /// </summary>
        /// <param name="start">The element to visit first; nothing is visited when it is null</param>
        /// <param name="visit">Called for each element; returns whether to go on to the parent</param>
        public static void ClimbVisualTree(DependencyObject start, Func<DependencyObject, bool> visit)
        {
            if (visit == null)
            {
                throw new ArgumentNullException("visit");
            }

            DependencyObject current = start;
            while (current != null)
            {
                if (!visit(current))
                {
                    return;
                }

                current = VisualTreeHelper.GetParent(current);
            }
        }
    }
}
