// Stand-in for Silverlight's System.Windows.Controls.ContentPresenter: shows a content (an element, or data through a ContentTemplate).
namespace System.Windows.Controls
{
    /// <summary>
    /// Shows one piece of content, as ContentControl does; items controls use it as the container
    /// of data items.
    /// </summary>
    public class ContentPresenter : FrameworkElement
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(ContentPresenter), new PropertyMetadata(OnChanged));

        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(
            "ContentTemplate", typeof(DataTemplate), typeof(ContentPresenter), new PropertyMetadata(OnChanged));

        public ContentPresenter()
        {
        }

        public object Content
        {
            get { return this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        public DataTemplate ContentTemplate
        {
            get { return (DataTemplate)this.GetValue(ContentTemplateProperty); }
            set { this.SetValue(ContentTemplateProperty, value); }
        }

        private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var presenter = (ContentPresenter)d;
            presenter.ShowContent(presenter.Content, presenter.ContentTemplate);
        }
    }
}
