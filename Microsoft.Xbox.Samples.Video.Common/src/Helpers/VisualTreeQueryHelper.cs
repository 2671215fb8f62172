using System;
using System.Collections.Generic;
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

        /// <summary>
        /// The nearest visual parent of the element that is a T; null when there is none or the
        /// element is null.
        /// </summary>
        public static T FindParentOfType<T>(DependencyObject element) where T : DependencyObject
        {
            T found = null;
            if (element != null)
            {
                ClimbVisualTree(VisualTreeHelper.GetParent(element), e =>
                {
                    found = e as T;
                    return found == null;
                });
            }

            return found;
        }

        /// <summary>
        /// The first descendant of the element that is a T, depth first; null when there is none.
        /// </summary>
        public static T FindFirstChild<T>(DependencyObject element) where T : DependencyObject
        {
            foreach (T child in element.FindChildrenOfType<T>())
            {
                return child;
            }

            return null;
        }

        /// <summary>
        /// Every descendant of the element that is a T, in tree order (depth first).
        /// </summary>
        public static IEnumerable<T> FindChildrenOfType<T>(this DependencyObject element) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(element); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(element, i);
                if (child is T)
                {
                    yield return (T)child;
                }

                foreach (T descendant in child.FindChildrenOfType<T>())
                {
                    yield return descendant;
                }
            }
        }
    }
}
