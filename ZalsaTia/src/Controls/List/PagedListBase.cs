/*
 * Tracks which visible item holds keyboard focus, storing its position in Items as SelectedIndex
 * and raising SelectedIndexChanged only when that position changes. The check is queued on the
 * dispatcher both when the items in view change and when the list gains focus. Dispose calls the
 * view model's Cleanup, then clears the data context and items source and unhooks the view-change
 * handler.
 */
using System;
using System.Linq;
using System.Windows;
using System.Collections.Generic;
using Microsoft.Xbox.Controls;
using GalaSoft.MvvmLight;
using Microsoft.Xbox.Samples.Video.Common.Helpers;

namespace ZalsaTia.Controls.List
{
    public abstract class PagedListBase : ContinuousList, IDisposable
    {
        #region Properties

        /// <summary>
        /// The index of the selected media row.
        /// </summary>
        private int selectedIndex = 0;
        public int SelectedIndex
        {
            get
            {
                return selectedIndex;
            }
        }

        #endregion

        #region Events
        public event EventHandler SelectedIndexChanged;
        #endregion

        #region Construction

        public PagedListBase()
        {
            ItemsInViewChanged += OnItemsInViewChanged;
        }

        public virtual void Dispose()
        {
            if (DataContext is ViewModelBase)
            {
                (DataContext as ViewModelBase).Cleanup();
            }

            DataContext = null;
            ItemsSource = null;

            ItemsInViewChanged -= OnItemsInViewChanged;
        }

        #endregion

        #region Events

        /// <summary>
        /// Handler for the ItemsInViewChanged event.
        /// </summary>
        protected virtual void OnItemsInViewChanged(object sender, ItemsInViewChangedEventArgs e)
        {
            // Queued rather than run inline, so the focus check happens after this handler returns
            // instead of in the middle of the view change.
            Dispatcher.BeginInvoke(delegate()
            {
                UpdateSelectedItemIndex();
            });
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            Dispatcher.BeginInvoke(delegate()
            {
                UpdateSelectedItemIndex();
            });
        }

        #endregion

        #region Utilities

        private void UpdateSelectedItemIndex()
        {
            // Performance improvement:
            //   Bail if the previously selected item index (stored in SelectedIndex property) still has focus
            if (SelectedIndex >= 0 && SelectedIndex < Items.Count)
            {
                ContinuousListItem container = GetContainer(Items[SelectedIndex]);
                if (container != null && FocusHelper.ContainsFocus(container))
                {
                    return;
                }
            }

            // Determine which item within ItemsInView has focus. This item is our new SelectedItem
            for (int i = 0; i < ItemsInView.Count; ++i)
            {
                ContinuousListItem item = GetContainer(ItemsInView[i]);
                if (FocusHelper.ContainsFocus(item))
                {
                    int curindex = Items.IndexOf(ItemsInView[i]);
                    // For example, if focus moves within the same item, curindex equals
                    // selectedIndex and no event is raised.
                    if (selectedIndex == curindex)
                    {
                        break;  // No change to SelectedIndex, no need to raise SelectedIndexChanged
                    }
                    selectedIndex = curindex;

                    // Raise event since SelectedIndex has changed
                    if (SelectedIndexChanged != null)
                    {
                        SelectedIndexChanged(this, EventArgs.Empty);
                    }
                    break;
                }
            }
        }
        #endregion

        #region Item loader

        private void OnLoaded()
        {
            UpdateSelectedItemIndex();
        }

        #endregion
    }
}
