// Stand-in for Silverlight's System.Windows.Controls.TextBlock: an element that shows text.
namespace System.Windows.Controls
{
    /// <summary>
    /// Shows a text; the text starts empty.
    /// </summary>
    public sealed class TextBlock : FrameworkElement
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextBlock), new PropertyMetadata(string.Empty));

        public TextBlock()
        {
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }
    }
}
