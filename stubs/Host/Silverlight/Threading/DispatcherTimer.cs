// Stand-in for Silverlight's System.Windows.Threading.DispatcherTimer: a timer whose Tick runs on the UI dispatcher when the host runs it.
namespace System.Windows.Threading
{
    /// <summary>
    /// Ticks every Interval while started, on the dispatcher's thread, when the host runs the
    /// dispatcher (Dispatcher.Current.RunPending/RunUntil/Run).
    /// </summary>
    public class DispatcherTimer
    {
        public DispatcherTimer()
        {
        }

        public event EventHandler Tick;

        public TimeSpan Interval { get; set; }

        public bool IsEnabled { get; private set; }

        internal TimeSpan Due { get; private set; }

        public void Start()
        {
            this.IsEnabled = true;
            this.Due = Dispatcher.Current.Now + this.Interval;
            Dispatcher.Current.AddTimer(this);
        }

        public void Stop()
        {
            this.IsEnabled = false;
            Dispatcher.Current.RemoveTimer(this);
        }

        internal void Fire()
        {
            this.Due = Dispatcher.Current.Now + this.Interval;
            if (this.Tick != null)
            {
                this.Tick(this, EventArgs.Empty);
            }
        }
    }
}
