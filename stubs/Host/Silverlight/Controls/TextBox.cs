// Stand-in for Silverlight's System.Windows.Controls.TextBox: a control the user types text into.
namespace System.Windows.Controls
{
    /// <summary>
    /// Holds text the user types; the text starts empty.
    /// </summary>
    public class TextBox : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(TextBox), new PropertyMetadata(string.Empty));

        public TextBox()
        {
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }
    }
}
