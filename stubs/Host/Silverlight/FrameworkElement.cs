// Stand-in for Silverlight's System.Windows.FrameworkElement: an element with a name, a data context and a parent in the tree.
namespace System.Windows
{
    /// <summary>
    /// An element of the tree. Its parent is set by the element that takes it as content or child;
    /// there are no templates, so the logical and the visual parent are the same object.
    /// </summary>
    public abstract class FrameworkElement : UIElement
    {
        public static readonly DependencyProperty NameProperty = DependencyProperty.Register(
            "Name", typeof(string), typeof(FrameworkElement), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty DataContextProperty = DependencyProperty.Register(
            "DataContext", typeof(object), typeof(FrameworkElement), null);

        protected FrameworkElement()
        {
        }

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

        /// <summary>
        /// The element that holds this one, or null at the root.
        /// </summary>
        public DependencyObject Parent { get; internal set; }

        /// <summary>
        /// Makes this element the parent of a new child and releases the old one; used by the
        /// properties that hold content.
        /// </summary>
        internal void ReplaceChild(object oldChild, object newChild)
        {
            FrameworkElement oldElement = oldChild as FrameworkElement;
            if (oldElement != null && oldElement.Parent == this)
            {
                oldElement.Parent = null;
            }

            FrameworkElement newElement = newChild as FrameworkElement;
            if (newElement != null)
            {
                newElement.Parent = this;
            }
        }
    }
}
