// Stand-in for Silverlight's System.Windows.Controls.ItemsControl, ItemCollection and ItemContainerGenerator: items (or an ItemsSource followed through INotifyCollectionChanged), each with a container.
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows.Markup;
using System.Windows.Threading;

namespace System.Windows.Controls
{
    /// <summary>
    /// Shows a list of items. Items are those added in XAML or code, or, when ItemsSource is set,
    /// a copy of that list kept up to date. Every item gets a container, a child of this control:
    /// the item itself when it is an element, else a ContentPresenter (GetContainerForItemOverride)
    /// showing it through ItemTemplate, with the item as DataContext.
    /// </summary>
    [ContentProperty("Items")]
    public class ItemsControl : Control
    {
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register(
            "ItemsSource", typeof(IEnumerable), typeof(ItemsControl), new PropertyMetadata(OnItemsSourceChanged));

        public static readonly DependencyProperty ItemTemplateProperty = DependencyProperty.Register(
            "ItemTemplate", typeof(DataTemplate), typeof(ItemsControl), new PropertyMetadata(OnItemTemplateChanged));

        private readonly List<DependencyObject> containers = new List<DependencyObject>();

        public ItemsControl()
        {
            this.Items = new ItemCollection(this);
            this.ItemContainerGenerator = new ItemContainerGenerator(this.Items, this.containers);
        }

        public ItemCollection Items { get; private set; }

        public ItemContainerGenerator ItemContainerGenerator { get; private set; }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)this.GetValue(ItemsSourceProperty); }
            set { this.SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return (DataTemplate)this.GetValue(ItemTemplateProperty); }
            set { this.SetValue(ItemTemplateProperty, value); }
        }

        protected virtual DependencyObject GetContainerForItemOverride()
        {
            return new ContentPresenter();
        }

        protected virtual bool IsItemItsOwnContainerOverride(object item)
        {
            return item is UIElement;
        }

        protected virtual void PrepareContainerForItemOverride(DependencyObject element, object item)
        {
            var presenter = element as ContentPresenter;
            if (presenter != null)
            {
                presenter.ContentTemplate = this.ItemTemplate;
                presenter.Content = item;
            }

            var control = element as ContentControl;
            if (control != null)
            {
                control.ContentTemplate = this.ItemTemplate;
                control.Content = item;
            }

            var frameworkElement = element as FrameworkElement;
            if (frameworkElement != null)
            {
                frameworkElement.DataContext = item;
            }
        }

        protected virtual void ClearContainerForItemOverride(DependencyObject element, object item)
        {
        }

        protected virtual void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
        }

        internal void OnItemInserted(int index, object item)
        {
            DependencyObject container = this.IsItemItsOwnContainerOverride(item) ? (DependencyObject)item : this.GetContainerForItemOverride();
            this.containers.Insert(index, container);
            if (container != item)
            {
                this.PrepareContainerForItemOverride(container, item);
            }

            this.ReplaceChild(null, container);
            this.OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        internal void OnItemRemoved(int index, object item)
        {
            DependencyObject container = this.containers[index];
            this.containers.RemoveAt(index);
            this.ReplaceChild(container, null);
            if (container != item)
            {
                this.ClearContainerForItemOverride(container, item);
            }

            this.OnItemsChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        private static void OnItemsSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ItemsControl)d;
            var oldSource = e.OldValue as INotifyCollectionChanged;
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= control.OnSourceChanged;
            }

            var newSource = e.NewValue as INotifyCollectionChanged;
            if (newSource != null)
            {
                newSource.CollectionChanged += control.OnSourceChanged;
            }

            control.Resync();
        }

        private static void OnItemTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ItemsControl)d;
            for (int i = 0; i < control.containers.Count; i++)
            {
                if (control.containers[i] != control.Items[i])
                {
                    control.PrepareContainerForItemOverride(control.containers[i], control.Items[i]);
                }
            }
        }

        /// <summary>
        /// Follows the source's changes; changes made on another thread are applied on the UI
        /// thread, by copying the whole source again.
        /// </summary>
        private void OnSourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Real Silverlight throws an invalid cross-thread access exception when a bound source
            // raises CollectionChanged off the UI thread. This stub does not throw. It ignores the
            // event's details and queues a full Resync through the Dispatcher, so Items and their
            // containers stay stale until the UI thread runs that copy.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.BeginInvoke(new Action(this.Resync));
                return;
            }

            this.Items.Sync(() =>
            {
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        for (int i = 0; i < e.NewItems.Count; i++)
                        {
                            this.Items.Insert(e.NewStartingIndex < 0 ? this.Items.Count : e.NewStartingIndex + i, e.NewItems[i]);
                        }

                        break;
                    case NotifyCollectionChangedAction.Remove:
                        for (int i = 0; i < e.OldItems.Count; i++)
                        {
                            this.Items.RemoveAt(e.OldStartingIndex < 0 ? this.Items.IndexOf(e.OldItems[i]) : e.OldStartingIndex);
                        }

                        break;
                    default:
                        this.Resync();
                        break;
                }
            });
        }

        private void Resync()
        {
            this.Items.Sync(() =>
            {
                while (this.Items.Count > 0)
                {
                    this.Items.RemoveAt(this.Items.Count - 1);
                }

                if (this.ItemsSource != null)
                {
                    foreach (object item in this.ItemsSource)
                    {
                        this.Items.Add(item);
                    }
                }
            });
        }
    }

    /// <summary>
    /// The items of an ItemsControl. While ItemsSource is set, they follow it and cannot be changed.
    /// </summary>
    public sealed class ItemCollection : Collection<object>
    {
        private readonly ItemsControl owner;
        private int syncing;

        internal ItemCollection(ItemsControl owner)
        {
            this.owner = owner;
        }

        internal void Sync(Action change)
        {
            this.syncing++;
            try
            {
                change();
            }
            finally
            {
                this.syncing--;
            }
        }

        protected override void InsertItem(int index, object item)
        {
            this.CheckWritable();
            base.InsertItem(index, item);
            this.owner.OnItemInserted(index, item);
        }

        protected override void RemoveItem(int index)
        {
            this.CheckWritable();
            object item = this[index];
            base.RemoveItem(index);
            this.owner.OnItemRemoved(index, item);
        }

        protected override void SetItem(int index, object item)
        {
            this.RemoveItem(index);
            this.InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (this.Count > 0)
            {
                this.RemoveItem(this.Count - 1);
            }
        }

        private void CheckWritable()
        {
            if (this.syncing == 0 && this.owner.ItemsSource != null)
            {
                throw new InvalidOperationException("Operation not supported while ItemsSource is in use.");
            }
        }
    }

    /// <summary>
    /// Maps items to their containers and back.
    /// </summary>
    public sealed class ItemContainerGenerator
    {
        private readonly IList<object> items;
        private readonly IList<DependencyObject> containers;

        internal ItemContainerGenerator(IList<object> items, IList<DependencyObject> containers)
        {
            this.items = items;
            this.containers = containers;
        }

        public DependencyObject ContainerFromItem(object item)
        {
            return this.ContainerFromIndex(this.items.IndexOf(item));
        }

        public DependencyObject ContainerFromIndex(int index)
        {
            return index >= 0 && index < this.containers.Count ? this.containers[index] : null;
        }

        public int IndexFromContainer(DependencyObject container)
        {
            return this.containers.IndexOf(container);
        }

        public object ItemFromContainer(DependencyObject container)
        {
            int index = this.containers.IndexOf(container);
            return index < 0 ? null : this.items[index];
        }
    }
}
