// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.ContinuousList: a scrolling list that shows a window of its items (ItemsInView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Microsoft.Xbox.Controls
{
    public class ContinuousListItem : ContentControl
    {
    }

    public class ItemsInViewChangedEventArgs : EventArgs
    {
        public ItemsInViewChangedEventArgs(IList removedItems, IList addedItems)
        {
            this.RemovedItems = removedItems;
            this.AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }

        public IList RemovedItems { get; private set; }
    }

    /// <summary>
    /// A list whose items each get a ContinuousListItem. With no layout, the items "in view" are
    /// ViewSize items from the first one in view: the window is recomputed on the dispatcher after
    /// the items change (as a layout pass would) and moves when an item inside gets the focus or
    /// ScrollIntoView is called; ItemsInViewChanged reports each change.
    /// </summary>
    public class ContinuousList : ItemsControl
    {
        private readonly List<object> itemsInView = new List<object>();
        private int firstInView;
        private bool updateQueued;

        public ContinuousList()
        {
            this.ViewSize = 10;
        }

        public event EventHandler<ItemsInViewChangedEventArgs> ItemsInViewChanged;

        /// <summary>
        /// Host: how many items are in view at once.
        /// </summary>
        public int ViewSize { get; set; }

        public IList ItemsInView
        {
            get { return this.itemsInView.AsReadOnly(); }
        }

        public ContinuousListItem GetContainer(object item)
        {
            return this.ItemContainerGenerator.ContainerFromItem(item) as ContinuousListItem;
        }

        /// <summary>
        /// Moves the window the least so that the item is in view.
        /// </summary>
        public void ScrollIntoView(object item)
        {
            int index = this.Items.IndexOf(item);
            if (index >= 0 && index < this.firstInView)
            {
                this.firstInView = index;
            }
            else if (index >= this.firstInView + this.ViewSize)
            {
                this.firstInView = index - this.ViewSize + 1;
            }

            this.UpdateView();
        }

        protected override DependencyObject GetContainerForItemOverride()
        {
            return new ContinuousListItem();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is ContinuousListItem;
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (!this.updateQueued)
            {
                this.updateQueued = true;
                this.Dispatcher.BeginInvoke(() =>
                {
                    this.updateQueued = false;
                    this.UpdateView();
                });
            }
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);
            for (var element = e.OriginalSource as DependencyObject; element != null; element = VisualTreeHelper.GetParent(element))
            {
                if (VisualTreeHelper.GetParent(element) == this)
                {
                    object item = this.ItemContainerGenerator.ItemFromContainer(element);
                    if (item != null)
                    {
                        this.ScrollIntoView(item);
                    }

                    break;
                }
            }
        }

        private void UpdateView()
        {
            this.firstInView = Math.Max(0, Math.Min(this.firstInView, this.Items.Count - this.ViewSize));
            List<object> view = this.Items.Skip(this.firstInView).Take(this.ViewSize).ToList();
            object[] removed = this.itemsInView.Except(view).ToArray();
            object[] added = view.Except(this.itemsInView).ToArray();
            if (removed.Length == 0 && added.Length == 0)
            {
                return;
            }

            this.itemsInView.Clear();
            this.itemsInView.AddRange(view);
            if (this.ItemsInViewChanged != null)
            {
                this.ItemsInViewChanged(this, new ItemsInViewChangedEventArgs(removed, added));
            }
        }
    }
}
