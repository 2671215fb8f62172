// Stand-in for Silverlight's System.Windows.Controls.ContentControl: a control that holds one piece of content.
namespace System.Windows.Controls
{
    /// <summary>
    /// A control with one piece of content. Content that is an element gets this control as its parent.
    /// </summary>
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(ContentControl), new PropertyMetadata(OnContentChanged));

        public ContentControl()
        {
        }

        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContentControl)d).ReplaceChild(e.OldValue, e.NewValue);
        }
    }
}
