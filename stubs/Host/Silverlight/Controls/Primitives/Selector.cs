// Stand-in for Silverlight's System.Windows.Controls.Primitives.Selector and SelectionChangedEventArgs: an items control with one selected item.
using System.Collections;
using System.Collections.Specialized;

namespace System.Windows.Controls
{
    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);

    public class SelectionChangedEventArgs : RoutedEventArgs
    {
        public SelectionChangedEventArgs(IList removedItems, IList addedItems)
        {
            this.RemovedItems = removedItems;
            this.AddedItems = addedItems;
        }

        public IList AddedItems { get; private set; }

        public IList RemovedItems { get; private set; }
    }
}

namespace System.Windows.Controls.Primitives
{
    /// <summary>
    /// Keeps one selected item (SelectedIndex -1: none) across item changes and raises
    /// SelectionChanged when it changes. An index set before there are that many items is kept and
    /// applied once they are there.
    /// </summary>
    public abstract class Selector : ItemsControl
    {
        private int selectedIndex = -1;
        private int pendingIndex = -1;
        private object selectedItem;

        protected Selector()
        {
        }

        public event SelectionChangedEventHandler SelectionChanged;

        public int SelectedIndex
        {
            get
            {
                return this.selectedIndex;
            }

            set
            {
                if (value < -1 || value >= this.Items.Count)
                {
                    this.pendingIndex = value;
                    return;
                }

                this.pendingIndex = -1;
                this.Select(value);
            }
        }

        public object SelectedItem
        {
            get { return this.selectedItem; }
            set { this.SelectedIndex = this.Items.IndexOf(value); }
        }

        /// <summary>
        /// Whether the first item is selected as soon as there is one (a pivot always shows a page).
        /// </summary>
        internal virtual bool SelectsFirstItem
        {
            get { return false; }
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            int index = this.selectedItem == null ? -1 : this.Items.IndexOf(this.selectedItem);
            if (index >= 0)
            {
                this.selectedIndex = index;
            }
            else if (this.selectedIndex >= 0)
            {
                this.Select(-1);
            }

            if (this.pendingIndex >= 0 && this.pendingIndex < this.Items.Count)
            {
                this.SelectedIndex = this.pendingIndex;
            }
            else if (this.selectedIndex < 0 && this.SelectsFirstItem && this.Items.Count > 0)
            {
                this.Select(0);
            }

            base.OnItemsChanged(e);
        }

        private void Select(int index)
        {
            object oldItem = this.selectedItem;
            object newItem = index < 0 ? null : this.Items[index];
            this.selectedIndex = index;
            this.selectedItem = newItem;
            if (ReferenceEquals(oldItem, newItem))
            {
                return;
            }

            if (this.SelectionChanged != null)
            {
                this.SelectionChanged(this, new SelectionChangedEventArgs(
                    oldItem == null ? new object[0] : new[] { oldItem },
                    newItem == null ? new object[0] : new[] { newItem }));
            }
        }
    }
}
