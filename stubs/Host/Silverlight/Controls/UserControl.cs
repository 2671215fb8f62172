// Stand-in for Silverlight's System.Windows.Controls.UserControl and Page: the roots of XAML pages (their content is the XAML's root element).
using System.Windows.Markup;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    /// <summary>
    /// A control made of other elements: its Content. Not a tab stop itself.
    /// </summary>
    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public static readonly DependencyProperty ContentProperty = DependencyProperty.Register(
            "Content", typeof(UIElement), typeof(UserControl), new PropertyMetadata(OnContentChanged));

        public UserControl()
        {
            this.IsTabStop = false;
        }

        public UIElement Content
        {
            get { return (UIElement)this.GetValue(ContentProperty); }
            set { this.SetValue(ContentProperty, value); }
        }

        private static void OnContentChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((UserControl)d).ReplaceChild(e.OldValue, e.NewValue);
        }
    }

    /// <summary>
    /// A page a Frame navigates to.
    /// </summary>
    public class Page : UserControl
    {
        public Page()
        {
        }

        public NavigationCacheMode NavigationCacheMode { get; set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }

        internal void RaiseNavigated(NavigationEventArgs e, bool to)
        {
            if (to)
            {
                this.OnNavigatedTo(e);
            }
            else
            {
                this.OnNavigatedFrom(e);
            }
        }
    }
}
