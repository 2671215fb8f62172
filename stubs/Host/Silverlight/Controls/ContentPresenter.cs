// Stand-in for Silverlight's System.Windows.Controls.ContentPresenter: shows a content inside a control's template.
namespace System.Windows.Controls
{
    /// <summary>
    /// Shows one piece of content. Content that is an element gets this presenter as its parent.
    /// </summary>
    public class ContentPresenter : FrameworkElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(ContentPresenter), new PropertyMetadata(OnContentChanged));

        public ContentPresenter()
        {
        }

        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((ContentPresenter)d).ReplaceChild(e.OldValue, e.NewValue);
        }
    }
}
