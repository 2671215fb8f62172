using System.Windows;
using System.Windows.Input;

namespace Microsoft.Xbox.Samples.Video.Common.Helpers
{
	/// <summary>
	/// This class aims to provide various accessibility methods when managing focus within views.
	/// </summary>
	public static class FocusHelper
	{
		/// <summary>
		/// Returns whether or not the given element contains focus.
		/// </summary>
		/// <param name="element">The element to check</param>
		/// <returns>True if the given element contains focus, false if not</returns>
		public static bool ContainsFocus(this FrameworkElement element)
		{
            bool containsFocus = false;
			FrameworkElement fe = FocusManager.GetFocusedElement() as FrameworkElement;
			if (fe != null)
			{
				// Walks up from the focused element; returning false stops the climb at the first
				// match.
				VisualTreeQueryHelper.ClimbVisualTree(fe, e =>
				{
					if (e == element)
					{
						containsFocus = true;
						return false;
					}
					return true;
				});
			}

			return containsFocus;
		}
		
	}
}
