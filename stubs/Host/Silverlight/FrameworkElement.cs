// Stand-in for Silverlight's System.Windows.FrameworkElement: an element with a name, a data context inherited from its parent, resources, a XAML namescope and Loaded/Unloaded.
using System.Collections.Generic;
using System.Windows.Data;

namespace System.Windows
{
    /// <summary>
    /// An element of the tree. Its parent is set by the element that takes it as content, child or
    /// item; there are no templates, so the logical and the visual parent are the same object.
    /// DataContext not set here is the parent's; a change reaches every child that does not set its
    /// own (DataContextChanged, bindings). Loaded is raised when the element joins the tree under
    /// Application.RootVisual, Unloaded when it leaves it (both at once, in tree order).
    /// </summary>
    public abstract class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            "Name", typeof(string), typeof(FrameworkElement), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register(
            "DataContext", typeof(object), typeof(FrameworkElement), null);

        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register(
            "Margin", typeof(Thickness), typeof(FrameworkElement), null);

        public static readonly DependencyProperty HorizontalAlignmentProperty = DependencyProperty.Register(
            "HorizontalAlignment", typeof(HorizontalAlignment), typeof(FrameworkElement), new PropertyMetadata(HorizontalAlignment.Stretch));

        public static readonly DependencyProperty VerticalAlignmentProperty = DependencyProperty.Register(
            "VerticalAlignment", typeof(VerticalAlignment), typeof(FrameworkElement), new PropertyMetadata(VerticalAlignment.Stretch));

        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(
            "Width", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty HeightProperty = DependencyProperty.Register(
            "Height", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.NaN));

        public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register(
            "MaxWidth", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty MaxHeightProperty = DependencyProperty.Register(
            "MaxHeight", typeof(double), typeof(FrameworkElement), new PropertyMetadata(double.PositiveInfinity));

        public static readonly DependencyProperty StyleProperty = DependencyProperty.Register(
            "Style", typeof(Style), typeof(FrameworkElement), null);

        public static readonly DependencyProperty TagProperty = DependencyProperty.Register(
            "Tag", typeof(object), typeof(FrameworkElement), null);

        private readonly List<FrameworkElement> children = new List<FrameworkElement>();
        private ResourceDictionary resources;
        private FrameworkElement contentChild;
        private object shownContent;
        private DataTemplate shownTemplate;
        private bool contentShown;

        protected FrameworkElement()
        {
        }

        public event RoutedEventHandler Loaded;

        public event RoutedEventHandler Unloaded;

        public event DependencyPropertyChangedEventHandler DataContextChanged;

        public string Name
        {
            get { return (string)this.GetValue(NameProperty); }
            set { this.SetValue(NameProperty, value); }
        }

        public object DataContext
        {
            get { return this.GetValue(DataContextProperty); }
            set { this.SetValue(DataContextProperty, value); }
        }

        public Thickness Margin
        {
            get { return (Thickness)this.GetValue(MarginProperty); }
            set { this.SetValue(MarginProperty, value); }
        }

        public HorizontalAlignment HorizontalAlignment
        {
            get { return (HorizontalAlignment)this.GetValue(HorizontalAlignmentProperty); }
            set { this.SetValue(HorizontalAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalAlignment
        {
            get { return (VerticalAlignment)this.GetValue(VerticalAlignmentProperty); }
            set { this.SetValue(VerticalAlignmentProperty, value); }
        }

        public double Width
        {
            get { return (double)this.GetValue(WidthProperty); }
            set { this.SetValue(WidthProperty, value); }
        }

        public double Height
        {
            get { return (double)this.GetValue(HeightProperty); }
            set { this.SetValue(HeightProperty, value); }
        }

        public double MaxWidth
        {
            get { return (double)this.GetValue(MaxWidthProperty); }
            set { this.SetValue(MaxWidthProperty, value); }
        }

        public double MaxHeight
        {
            get { return (double)this.GetValue(MaxHeightProperty); }
            set { this.SetValue(MaxHeightProperty, value); }
        }

        public Style Style
        {
            get { return (Style)this.GetValue(StyleProperty); }
            set { this.SetValue(StyleProperty, value); }
        }

        public object Tag
        {
            get { return this.GetValue(TagProperty); }
            set { this.SetValue(TagProperty, value); }
        }

        /// <summary>
        /// Nothing is laid out: no element has a size.
        /// </summary>
        public double ActualWidth
        {
            get { return 0; }
        }

        public double ActualHeight
        {
            get { return 0; }
        }

        public ResourceDictionary Resources
        {
            get { return this.resources ?? (this.resources = new ResourceDictionary()); }
            set { this.resources = value; }
        }

        internal ResourceDictionary ResourcesIfAny
        {
            get { return this.resources; }
        }

        /// <summary>
        /// The element that holds this one, or null at the root.
        /// </summary>
        public DependencyObject Parent { get; private set; }

        internal IList<FrameworkElement> Children
        {
            get { return this.children; }
        }

        /// <summary>
        /// The names of the XAML this element is the root of (null when it is not one).
        /// </summary>
        internal Dictionary<string, object> NameScope { get; set; }

        /// <summary>
        /// Whether the element is in the tree under Application.RootVisual.
        /// </summary>
        internal bool IsLive { get; private set; }

        /// <summary>
        /// The named object of the namescope this element is in: its own XAML's, or that of the
        /// nearest ancestor that was loaded from XAML. Null when there is none.
        /// </summary>
        public object FindName(string name)
        {
            for (FrameworkElement element = this; element != null; element = element.Parent as FrameworkElement)
            {
                if (element.NameScope != null)
                {
                    object found;
                    element.NameScope.TryGetValue(name, out found);
                    return found;
                }
            }

            return null;
        }

        public BindingExpression SetBinding(DependencyProperty dp, Binding binding)
        {
            var expression = new BindingExpression(this, dp, binding);
            this.SetBindingExpression(dp, expression);
            return expression;
        }

        public virtual void OnApplyTemplate()
        {
        }

        /// <summary>
        /// Makes this element the parent of a new child and releases the old one; used by the
        /// properties and collections that hold content.
        /// </summary>
        internal void ReplaceChild(object oldChild, object newChild)
        {
            FrameworkElement oldElement = oldChild as FrameworkElement;
            if (oldElement != null && oldElement.Parent == this)
            {
                oldElement.SetParent(null);
            }

            FrameworkElement newElement = newChild as FrameworkElement;
            if (newElement != null)
            {
                newElement.SetParent(this);
            }
        }

        /// <summary>
        /// Makes the child that shows a content: the content itself when it is an element, else
        /// what the template makes, with the content as its DataContext. Nothing is remade while
        /// the content and template stay the same.
        /// </summary>
        internal void ShowContent(object content, DataTemplate template)
        {
            if (this.contentShown && ReferenceEquals(this.shownContent, content) && this.shownTemplate == template)
            {
                return;
            }

            this.contentShown = true;
            this.shownContent = content;
            this.shownTemplate = template;
            FrameworkElement element = content as FrameworkElement;
            if (element == null && content != null && template != null)
            {
                element = template.LoadContent() as FrameworkElement;
                if (element != null)
                {
                    element.DataContext = content;
                }
            }

            if (element != this.contentChild)
            {
                this.ReplaceChild(this.contentChild, element);
                this.contentChild = element;
            }
        }

        internal void SetParent(FrameworkElement parent)
        {
            if (this.Parent == parent)
            {
                return;
            }

            if (parent != null && this.Parent != null)
            {
                throw new InvalidOperationException("Element is already the child of another element.");
            }

            object oldContext = this.DataContext;
            var oldParent = this.Parent as FrameworkElement;
            if (oldParent != null)
            {
                oldParent.children.Remove(this);
            }

            this.Parent = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }

            if (!this.HasLocalValue(DataContextProperty))
            {
                this.RaiseValueChanged(DataContextProperty, oldContext, this.DataContext);
            }

            BindingExpression.RefreshAll(this);
            this.SetLive(parent != null && parent.IsLive);
        }

        /// <summary>
        /// Raises Loaded (or Unloaded) on this element and then its children when it joins (or
        /// leaves) the live tree.
        /// </summary>
        internal void SetLive(bool live)
        {
            if (this.IsLive == live)
            {
                return;
            }

            this.IsLive = live;
            RoutedEventHandler handler = live ? this.Loaded : this.Unloaded;
            if (handler != null)
            {
                handler(this, new RoutedEventArgs { OriginalSource = this });
            }

            foreach (FrameworkElement child in this.children.ToArray())
            {
                if (child.Parent == this)
                {
                    child.SetLive(live && this.IsLive);
                }
            }
        }

        internal override bool TryGetInheritedValue(DependencyProperty dp, out object value)
        {
            var parent = this.Parent as FrameworkElement;
            if (dp == DataContextProperty && parent != null)
            {
                value = parent.GetValue(dp);
                return true;
            }

            value = null;
            return false;
        }

        internal override void OnPropertyChangedCore(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property != DataContextProperty)
            {
                return;
            }

            if (this.DataContextChanged != null)
            {
                this.DataContextChanged(this, e);
            }

            foreach (FrameworkElement child in this.children.ToArray())
            {
                if (!child.HasLocalValue(DataContextProperty))
                {
                    child.RaiseValueChanged(DataContextProperty, e.OldValue, e.NewValue);
                }
            }
        }
    }
}
