// Stand-in for Silverlight's System.Windows.Navigation types: page caching mode and navigation events.
namespace System.Windows.Navigation
{
    /// <summary>
    /// Page caching modes, and navigation event arguments holding the content and its URI.
    /// </summary>
    public enum NavigationCacheMode
    {
        Disabled,
        Required,
        Enabled,
    }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);

    public sealed class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            this.Content = content;
            this.Uri = uri;
        }

        public object Content { get; private set; }

        public Uri Uri { get; private set; }
    }
}
