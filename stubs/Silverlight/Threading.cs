// Stand-in for the Silverlight runtime's types: the UI thread's Dispatcher (System.Windows.Threading).
// Each thread gets its own on first use; it installs a SynchronizationContext on that thread, so that
// WCF's *Async completions (and any Post) come back to that thread's queue, as in Silverlight.
// The host runs the queue: Run() for good, or RunPending() for what is queued now.
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Windows.Media.Animation;

namespace System.Windows.Threading
{
    public sealed class Dispatcher
    {
        [ThreadStatic] static Dispatcher current;
        internal static readonly Stopwatch Clock = Stopwatch.StartNew();

        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Storyboard> storyboards = new List<Storyboard>();
        readonly Thread thread;
        Timer ticker;
        int tickQueued;

        Dispatcher()
        {
            thread = Thread.CurrentThread;
            if (SynchronizationContext.Current == null)
                SynchronizationContext.SetSynchronizationContext(new DispatcherSynchronizationContext(this));
        }

        // The calling thread's dispatcher (made on first use): the UI thread's is the one to Run.
        public static Dispatcher CurrentDispatcher => current ?? (current = new Dispatcher());

        public bool CheckAccess() { return Thread.CurrentThread == thread; }

        public void BeginInvoke(Action a) { Post(a); }

        internal void Post(Action a)
        {
            lock (queue) { queue.Enqueue(a); Monitor.PulseAll(queue); }
        }

        // An exception from the work is written to stderr (the plug-in reports it to the page) and the loop goes on.
        static void Execute(Action a)
        {
            try { a(); }
            catch (Exception ex)
            {
                Console.Error.WriteLine("Unhandled exception on the UI thread: " + ex);
            }
        }

        // Runs the queued work on the calling (UI) thread, for good.
        public void Run()
        {
            while (true)
            {
                Action a;
                lock (queue)
                {
                    while (queue.Count == 0) Monitor.Wait(queue);
                    a = queue.Dequeue();
                }
                Execute(a);
            }
        }

        // Runs what is queued (including what that work queues) until the queue is empty; returns how many ran.
        public int RunPending()
        {
            int n = 0;
            while (true)
            {
                Action a;
                lock (queue) { if (queue.Count == 0) return n; a = queue.Dequeue(); }
                Execute(a);
                n++;
            }
        }

        internal void Animate(Storyboard s)
        {
            if (!storyboards.Contains(s)) storyboards.Add(s);
            if (ticker == null)
                ticker = new Timer(_ => { if (Interlocked.Exchange(ref tickQueued, 1) == 0) Post(Tick); }, null, 30, 30);
        }

        void Tick()
        {
            tickQueued = 0;
            foreach (Storyboard s in storyboards.ToArray())
                if (!s.Tick()) storyboards.Remove(s);
            if (storyboards.Count == 0 && ticker != null) { ticker.Dispose(); ticker = null; }
        }
    }

    public sealed class DispatcherSynchronizationContext : SynchronizationContext
    {
        readonly Dispatcher dispatcher;
        public DispatcherSynchronizationContext(Dispatcher dispatcher) { this.dispatcher = dispatcher; }

        public override void Post(SendOrPostCallback d, object state) { dispatcher.Post(() => d(state)); }
    }
}
