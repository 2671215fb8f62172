// Stand-in for Silverlight's System.Windows.Documents.Run: a run of text inside a TextBlock.
namespace System.Windows.Documents
{
    /// <summary>
    /// A piece of text inside a TextBlock; the text starts empty.
    /// </summary>
    public sealed class Run : DependencyObject
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(Run), new PropertyMetadata(string.Empty));

        public Run()
        {
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }
    }
}
