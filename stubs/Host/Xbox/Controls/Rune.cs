// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.Rune: the console's text-entry control, with the text it shows while empty.
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// The console's text-entry control.
    /// </summary>
    public class Rune : Control
    {
        public static readonly DependencyProperty EmptyTextStringProperty = DependencyProperty.Register(
            "EmptyTextString", typeof(string), typeof(Rune), new PropertyMetadata(string.Empty));

        public Rune()
        {
        }

        /// <summary>
        /// The text shown while nothing has been entered.
        /// </summary>
        public string EmptyTextString
        {
            get { return (string)this.GetValue(EmptyTextStringProperty); }
            set { this.SetValue(EmptyTextStringProperty, value); }
        }
    }
}
