/*
 * Raises whichever item of the attached ItemsControl holds keyboard focus above its siblings by
 * setting its Canvas.ZIndex to 2000, then puts the old value back when that item loses focus.
 * OnAttached hooks the control's GotFocus. The handler resolves the focused Control to an item
 * element, either because the control is itself in Items or because its DataContext is an item
 * whose container the ItemContainerGenerator returns. Before raising the item, it stores the
 * item's old ZIndex in one field shared by all items. It then hooks that item's LostFocus, whose
 * handler restores the stored value and unhooks itself.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;


namespace ZalsaTia.Controls.FocusedOnTopBehavior
{
    public class ItemsControlItemFocusedOnTopBehavior : Behavior<ItemsControl>
    {
        /// <summary>
        /// Z-index given to the focused item; only items below this value get raised and recorded.
        /// </summary>
        private const Int32 _focusedItemZIndex = 2000;
        /// <summary>
        /// One slot for all items: it holds the ZIndex saved for the item raised most recently, and
        /// _Item_LostFocus writes it back to whichever item sends LostFocus.
        /// </summary>
        private Int32 _itemOriginalZIndex;
        
        protected override void OnAttached()
        {
            base.OnAttached();
            if (this.AssociatedObject != null)
            {
                // Removing the handler before adding it keeps the handler from being attached
                // twice if OnAttached runs more than once.
                this.AssociatedObject.GotFocus -= this._AssociatedObject_GotFocus;
                this.AssociatedObject.GotFocus += this._AssociatedObject_GotFocus;
            }
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.GotFocus -= this._AssociatedObject_GotFocus;
            }
        }

        private void _AssociatedObject_GotFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // Elements that are not a Control become null here, and the handler then changes
            // nothing.
            Control focusedControl = FocusManager.GetFocusedElement() as Control;

            // Check whether the focus is truely in one of our items instead of on ourselves
            UIElement ourItemUIElement = null;
            // The handler does nothing when there are no items or no focused Control.
            if(this.AssociatedObject.Items == null || this.AssociatedObject.Items.Count == 0 || focusedControl == null)
            {
                ourItemUIElement = null;
            }
            else
            {
                // The focusedControl is one of our items OR is the UI element our items come from
                
                Int32 focusedControlIndexInUs = this.AssociatedObject.Items.IndexOf(focusedControl);
                // IndexOf finds the control only when the items are the UI elements themselves,
                // not data objects.
                if(focusedControlIndexInUs >= 0)
                {
                    // It's one of our Items!
                    ourItemUIElement = focusedControl;
                }
                else
                {
                    // Could it be the UI element that had Item as its data context?
                    if(focusedControl.DataContext != null && this.AssociatedObject.ItemContainerGenerator != null)
                    {
                        // For data-bound items, the focused control's DataContext is the data
                        // item, and ContainerFromItem maps it back to its container; the result is
                        // null if the DataContext is not one of the items.
                        ourItemUIElement = this.AssociatedObject.ItemContainerGenerator.ContainerFromItem(focusedControl.DataContext) as UIElement;
                    }
                }
            }

            if(ourItemUIElement != null)
            {
                Int32 focusedUIElementZIndex = Canvas.GetZIndex(ourItemUIElement);
                
                // GotFocus bubbles up from every descendant that gets focus. Without this check, a
                // second GotFocus inside an item that is already raised would save 2000 as its
                // original value and attach LostFocus again.
                if(focusedUIElementZIndex < _focusedItemZIndex)
                {
                    _itemOriginalZIndex = focusedUIElementZIndex;

                    Canvas.SetZIndex(ourItemUIElement, _focusedItemZIndex);

                    // Each raise hooks exactly one LostFocus handler, so every raise is paired
                    // with a single restore.
                    ourItemUIElement.LostFocus += this._Item_LostFocus;
                }
            }
        }

        private void _Item_LostFocus(object sender, RoutedEventArgs routedEventArgs)
        {
            // The sender is the item element that was raised, because that is the element the
            // handler was attached to.
            UIElement ourItemUIElement = sender as UIElement;

            if (ourItemUIElement != null)
            {
                Canvas.SetZIndex(ourItemUIElement, _itemOriginalZIndex);

                // Unhooking here lets the next raise of the same item attach a fresh handler
                // without stacking handlers.
                ourItemUIElement.LostFocus -= this._Item_LostFocus;
            }
        }
    }
}
