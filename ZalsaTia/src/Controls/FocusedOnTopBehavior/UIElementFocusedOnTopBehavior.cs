/*
 * Raises the attached element to z-index 1000 while it holds focus, then puts back its earlier
 * z-index when focus leaves. OnAttached subscribes the two focus handlers and OnDetaching removes
 * them. The got-focus handler saves the current value in a field that the lost-focus handler later
 * writes back, so the pair relies on focus arriving before it leaves.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interactivity;

namespace ZalsaTia.Controls.FocusedOnTopBehavior
    {
    public class UIElementFocusedOnTopBehavior : Behavior<UIElement>
        {
        /// <summary>
        /// Applied while focused; a sibling whose z-index is at or above 1000 is not drawn beneath
        /// the element.
        /// </summary>
        private const int _elementFocusedZIndex = 1000;
        private int _elementOriginalZIndex = 0;  
        
        protected override void OnAttached()
            {
            base.OnAttached();

            if (AssociatedObject != null)
                {
                AssociatedObject.GotFocus += _AssociatedObject_GotFocus;
                AssociatedObject.LostFocus += _AssociatedObject_LostFocus;
                }
            }

        protected override void OnDetaching()
            {
            base.OnDetaching();

            if (AssociatedObject != null)
                {
                AssociatedObject.GotFocus -= _AssociatedObject_GotFocus;
                AssociatedObject.LostFocus -= _AssociatedObject_LostFocus;
                }
            }

        private void _AssociatedObject_GotFocus(object sender, RoutedEventArgs eventArgs)
            {
            UIElement sourceAsUiElement = sender as UIElement;

            if (sourceAsUiElement != null)
                {
                // Saved before the overwrite, e.g. 3 is stored, 1000 is set, and 3 is restored on
                // LostFocus.
                _elementOriginalZIndex = Canvas.GetZIndex(sourceAsUiElement);
                Canvas.SetZIndex(sourceAsUiElement, _elementFocusedZIndex);
                }
            }

        private void _AssociatedObject_LostFocus(object sender, RoutedEventArgs eventArgs)
            {
            UIElement sourceAsUiElement = sender as UIElement;

            if (sourceAsUiElement != null)
                {
                Canvas.SetZIndex(sourceAsUiElement, _elementOriginalZIndex);
                }
            }
        }
    }
