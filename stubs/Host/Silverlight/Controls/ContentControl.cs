// Stand-in for Silverlight's System.Windows.Controls.ContentControl: a control that holds one piece of content, shown through its ContentTemplate.
using System.Windows.Markup;

namespace System.Windows.Controls
{
    /// <summary>
    /// A control with one piece of content. Content that is an element becomes its child; other
    /// content with a ContentTemplate is shown by the element the template makes, whose
    /// DataContext is the content.
    /// </summary>
    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(object), typeof(ContentControl), new PropertyMetadata(OnContentChanged));

        public static readonly DependencyProperty ContentTemplateProperty = DependencyProperty.Register(
            "ContentTemplate", typeof(DataTemplate), typeof(ContentControl), new PropertyMetadata(OnContentTemplateChanged));

        public ContentControl()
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

        protected virtual void OnContentChanged(object oldContent, object newContent)
        {
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ContentControl)d;
            control.OnContentChanged(e.OldValue, e.NewValue);
            control.ShowContent(control.Content, control.ContentTemplate);
        }

        private static void OnContentTemplateChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var control = (ContentControl)d;
            control.ShowContent(control.Content, control.ContentTemplate);
        }
    }
}
