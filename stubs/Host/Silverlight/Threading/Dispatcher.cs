// Stand-in for Silverlight's System.Windows.Threading.Dispatcher: the UI thread's queue of work, which the host runs (RunPending, RunUntil, Run).
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace System.Windows.Threading
{
    /// <summary>
    /// The one UI dispatcher. BeginInvoke queues work from any thread; nothing runs until the host
    /// runs the queue on its UI thread:
    /// <list type="bullet">
    /// <item>RunPending() runs everything queued (and what that queues) and the timers that are due;</item>
    /// <item>RunUntil(condition, timeout) keeps doing so, waiting for new work or timers, until the
    /// condition holds (true) or the time is up (false);</item>
    /// <item>Run(duration) does so for a while: timers tick in real time (the host's "wait").</item>
    /// </list>
    /// While a thread runs the queue it is the UI thread: CheckAccess is false on other threads then
    /// (bindings and items controls move their updates onto the queue); when nothing runs it, every
    /// thread has access. An exception thrown by queued work or a timer comes out of the Run call.
    /// </summary>
    public sealed class Dispatcher
    {
        private static readonly Dispatcher current = new Dispatcher();

        private readonly object gate = new object();
        private readonly Queue<DispatcherOperation> queue = new Queue<DispatcherOperation>();
        private readonly List<DispatcherTimer> timers = new List<DispatcherTimer>();
        private readonly Stopwatch clock = Stopwatch.StartNew();
        private Thread runningThread;
        private int depth;

        private Dispatcher()
        {
        }

        /// <summary>
        /// Host: the UI dispatcher (also Deployment.Current.Dispatcher and every element's Dispatcher).
        /// </summary>
        public static Dispatcher Current
        {
            get { return current; }
        }

        internal TimeSpan Now
        {
            get { return this.clock.Elapsed; }
        }

        /// <summary>
        /// True on the thread running the queue, and on every thread while none runs it.
        /// </summary>
        public bool CheckAccess()
        {
            Thread thread = this.runningThread;
            return thread == null || thread == Thread.CurrentThread;
        }

        public DispatcherOperation BeginInvoke(Action a)
        {
            return this.BeginInvoke((Delegate)a);
        }

        public DispatcherOperation BeginInvoke(Delegate d, params object[] args)
        {
            if (d == null)
            {
                throw new ArgumentNullException("d");
            }

            var operation = new DispatcherOperation(d, args);
            lock (this.gate)
            {
                this.queue.Enqueue(operation);
                Monitor.PulseAll(this.gate);
            }

            return operation;
        }

        /// <summary>
        /// Host: runs the queued work, what it queues in turn, and the due timers (each at most once).
        /// Returns how many calls and ticks ran.
        /// </summary>
        public int RunPending()
        {
            return this.Running(() =>
            {
                int count = this.RunQueue();
                DispatcherTimer[] due;
                lock (this.gate)
                {
                    due = this.timers.FindAll(t => t.Due <= this.Now).ToArray();
                }

                foreach (DispatcherTimer timer in due)
                {
                    if (timer.IsEnabled && timer.Due <= this.Now)
                    {
                        timer.Fire();
                        count++;
                        count += this.RunQueue();
                    }
                }

                return count;
            });
        }

        /// <summary>
        /// Host: runs the queue and the timers until the condition holds (true) or the timeout passes
        /// (false).
        /// </summary>
        public bool RunUntil(Func<bool> condition, TimeSpan timeout)
        {
            TimeSpan end = this.Now + timeout;
            return this.Running(() => this.Loop(condition, end));
        }

        private bool Loop(Func<bool> condition, TimeSpan end)
        {
            while (true)
            {
                this.RunPending();
                if (condition())
                {
                    return true;
                }

                TimeSpan left = end - this.Now;
                if (left <= TimeSpan.Zero)
                {
                    return false;
                }

                lock (this.gate)
                {
                    if (this.queue.Count == 0)
                    {
                        TimeSpan wait = left;
                        foreach (DispatcherTimer timer in this.timers)
                        {
                            TimeSpan untilDue = timer.Due - this.Now;
                            if (untilDue < wait)
                            {
                                wait = untilDue;
                            }
                        }

                        if (wait > TimeSpan.Zero)
                        {
                            Monitor.Wait(this.gate, wait);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Host: runs the queue and the timers in real time for the given time (the host's "wait").
        /// </summary>
        public void Run(TimeSpan duration)
        {
            this.RunUntil(() => false, duration);
        }

        internal void AddTimer(DispatcherTimer timer)
        {
            lock (this.gate)
            {
                if (!this.timers.Contains(timer))
                {
                    this.timers.Add(timer);
                }

                Monitor.PulseAll(this.gate);
            }
        }

        internal void RemoveTimer(DispatcherTimer timer)
        {
            lock (this.gate)
            {
                this.timers.Remove(timer);
            }
        }

        private T Running<T>(Func<T> run)
        {
            lock (this.gate)
            {
                // One thread at a time: another one waits until the first is done.
                while (this.runningThread != null && this.runningThread != Thread.CurrentThread)
                {
                    Monitor.Wait(this.gate);
                }

                this.runningThread = Thread.CurrentThread;
                this.depth++;
            }

            try
            {
                return run();
            }
            finally
            {
                lock (this.gate)
                {
                    if (--this.depth == 0)
                    {
                        this.runningThread = null;
                        Monitor.PulseAll(this.gate);
                    }
                }
            }
        }

        private int RunQueue()
        {
            int count = 0;
            while (true)
            {
                DispatcherOperation operation;
                lock (this.gate)
                {
                    if (this.queue.Count == 0)
                    {
                        return count;
                    }

                    operation = this.queue.Dequeue();
                }

                count++;
                operation.Invoke();
            }
        }
    }

    /// <summary>
    /// A call queued on the dispatcher.
    /// </summary>
    public sealed class DispatcherOperation
    {
        private readonly Delegate method;
        private readonly object[] args;

        internal DispatcherOperation(Delegate method, object[] args)
        {
            this.method = method;
            this.args = args;
        }

        internal void Invoke()
        {
            var action = this.method as Action;
            if (action != null)
            {
                action();
                return;
            }

            object[] values = this.args;
            if (values == null && this.method.Method.GetParameters().Length == 1)
            {
                values = new object[] { null };
            }

            try
            {
                this.method.DynamicInvoke(values == null || values.Length == 0 ? null : values);
            }
            catch (System.Reflection.TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }
}
