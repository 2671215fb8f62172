// Stand-in for the Xbox 360 console's Microsoft.Xbox.Controls.Rune: the console's on-screen keyboard text entry, open or closed, with the text it shows while empty.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Microsoft.Xbox.Controls
{
    /// <summary>
    /// The console's text-entry control. Closed is raised when IsOpen goes from true to false.
    /// </summary>
    public class Rune : Control
    {
        public static readonly DependencyProperty EmptyTextStringProperty = DependencyProperty.Register(
            "EmptyTextString", typeof(string), typeof(Rune), new PropertyMetadata(string.Empty));

        public static readonly DependencyProperty IsOpenProperty = DependencyProperty.Register(
            "IsOpen", typeof(bool), typeof(Rune), new PropertyMetadata(OnIsOpenChanged));

        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            "Text", typeof(string), typeof(Rune), new PropertyMetadata(string.Empty));

        public Rune()
        {
        }

        public event EventHandler Closed;

        /// <summary>
        /// The text shown while nothing has been entered.
        /// </summary>
        public string EmptyTextString
        {
            get { return (string)this.GetValue(EmptyTextStringProperty); }
            set { this.SetValue(EmptyTextStringProperty, value); }
        }

        public bool IsOpen
        {
            get { return (bool)this.GetValue(IsOpenProperty); }
            set { this.SetValue(IsOpenProperty, value); }
        }

        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        private static void OnIsOpenChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var rune = (Rune)d;
            if (!(bool)e.NewValue && rune.Closed != null)
            {
                rune.Closed(rune, EventArgs.Empty);
            }
        }
    }
}
