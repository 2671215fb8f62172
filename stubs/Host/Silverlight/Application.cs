// Stand-in for Silverlight's System.Windows.Application: the console creates the app's Application and
// raises Startup; Start is how the host (example/, tests) does that here.
using System;
using System.Collections.Generic;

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

    public class Application
    {
        public static Application Current { get; private set; }

        public event StartupEventHandler Startup;

        public Application()
        {
            Current = this;
        }

        /// <summary>
        /// Raises Startup, as the console does once the application is loaded.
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
