// Stand-in for Silverlight's System.Windows.Deployment: the running application package, here only for Deployment.Current.Dispatcher.
using System.Windows.Threading;

namespace System.Windows
{
    public sealed class Deployment : DependencyObject
    {
        private static readonly Deployment current = new Deployment();

        private Deployment()
        {
        }

        public static Deployment Current
        {
            get { return current; }
        }
    }
}
