// Stand-in for Silverlight's System.Windows.Controls.Frame: shows the page of a "/Assembly;component/Path/Page.xaml" URI.
using System.Windows.Markup;
using System.Windows.Navigation;

namespace System.Windows.Controls
{
    /// <summary>
    /// Navigate(uri) creates the page whose XAML is at the URI (its x:Class), makes it the
    /// content (the old page is unloaded, the new one loaded when the frame is under RootVisual),
    /// calls the pages' OnNavigatedFrom/OnNavigatedTo and raises Navigated. No journal: the
    /// caller keeps its back stack.
    /// </summary>
    public class Frame : ContentControl
    {
        public Frame()
        {
        }

        public event NavigatedEventHandler Navigated;

        public Uri CurrentSource { get; private set; }

        public bool Navigate(Uri source)
        {
            object page = Activator.CreateInstance(XamlLoader.GetComponentType(source));
            var args = new NavigationEventArgs(page, source);
            var oldPage = this.Content as Page;
            if (oldPage != null)
            {
                oldPage.RaiseNavigated(args, false);
            }

            this.CurrentSource = source;
            this.Content = page;
            var newPage = page as Page;
            if (newPage != null)
            {
                newPage.RaiseNavigated(args, true);
            }

            if (this.Navigated != null)
            {
                this.Navigated(this, args);
            }

            return true;
        }
    }
}
