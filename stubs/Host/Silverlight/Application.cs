// Stand-in for Silverlight's System.Windows.Application: the console creates the app's Application and raises Startup; Start is how the host (example/, tests) does that here.
using System.Collections.Generic;
using System.Windows.Markup;

namespace System.Windows
{
    public delegate void StartupEventHandler(object sender, StartupEventArgs e);

    public class StartupEventArgs : EventArgs
    {
        public StartupEventArgs(IDictionary<string, string> initParams)
        {
            InitParams = initParams ?? new Dictionary<string, string>();
        }

        public IDictionary<string, string> InitParams { get; private set; }
    }

    /// <summary>
    /// The application: its resources (App.xaml) and the root of what it shows. Elements under
    /// RootVisual are "loaded" (FrameworkElement.Loaded).
    /// </summary>
    public class Application
    {
        private ResourceDictionary resources;
        private UIElement rootVisual;

        public Application()
        {
            Current = this;
        }

        public event StartupEventHandler Startup;

        public static Application Current { get; private set; }

        public ResourceDictionary Resources
        {
            get { return this.resources ?? (this.resources = new ResourceDictionary()); }
            set { this.resources = value; }
        }

        /// <summary>
        /// The element the application shows; setting it loads its tree (and unloads the old one).
        /// </summary>
        public UIElement RootVisual
        {
            get
            {
                return this.rootVisual;
            }

            set
            {
                var old = this.rootVisual as FrameworkElement;
                this.rootVisual = value;
                if (old != null)
                {
                    old.SetLive(false);
                }

                var root = value as FrameworkElement;
                if (root != null)
                {
                    root.SetLive(true);
                }
            }
        }

        /// <summary>
        /// Loads the XAML at "/Assembly;component/path.xaml" (an embedded resource of that assembly,
        /// see stubs/Xaml) into the given object: what a page's InitializeComponent does.
        /// </summary>
        public static void LoadComponent(object component, Uri resourceLocator)
        {
            if (component == null || resourceLocator == null)
            {
                throw new ArgumentNullException(component == null ? "component" : "resourceLocator");
            }

            XamlLoader.LoadComponent(component, resourceLocator);
        }

        /// <summary>
        /// Host: raises Startup, as the console does once the application is loaded.
        /// </summary>
        public void Start(IDictionary<string, string> initParams = null)
        {
            if (Startup != null)
            {
                Startup(this, new StartupEventArgs(initParams));
            }
        }
    }
}
