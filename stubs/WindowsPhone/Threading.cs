// Stand-in for the phone platform: the UI thread's dispatcher and timers. The host's thread is
// the UI thread, and the host runs what is queued and what is due.
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace System.Windows.Threading
{
    public class Dispatcher
    {
        readonly ConcurrentQueue<Action> m_queue = new ConcurrentQueue<Action>();

        internal readonly List<DispatcherTimer> m_timers = new List<DispatcherTimer>();

        public void BeginInvoke(Action _action)
        {
            m_queue.Enqueue(_action);
        }

        /// <summary>
        /// The host's call: runs what is queued and the ticks that are due, until nothing is left.
        /// </summary>
        public void RunPending()
        {
            do
            {
                Action action;
                while (m_queue.TryDequeue(out action))
                {
                    action();
                }

                DateTime now = DateTime.UtcNow;
                foreach (DispatcherTimer timer in m_timers.ToArray())
                {
                    if (timer.m_due <= now)
                    {
                        timer.m_due = now + timer.Interval;
                        timer.tick();
                    }
                }
            }
            while (!m_queue.IsEmpty);
        }
    }

    public class DispatcherTimer
    {
        internal DateTime m_due;

        public TimeSpan Interval { get; set; }

        public event EventHandler Tick;

        public void Start()
        {
            m_due = DateTime.UtcNow + Interval;
            List<DispatcherTimer> timers = Deployment.Current.Dispatcher.m_timers;
            if (!timers.Contains(this))
            {
                timers.Add(this);
            }
        }

        public void Stop()
        {
            Deployment.Current.Dispatcher.m_timers.Remove(this);
        }

        internal void tick()
        {
            Tick?.Invoke(this, EventArgs.Empty);
        }
    }
}
