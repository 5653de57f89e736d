// Stand-in for the Android UI (Looper) thread that Xamarin.Forms.Forms.Init runs on: one dedicated
// thread with a work queue and a SynchronizationContext, so awaits made on it resume on it.
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class MainThreadDispatcher
    {
        readonly BlockingCollection<Action> _queue = new BlockingCollection<Action>();
        readonly Thread _thread;

        public MainThreadDispatcher()
        {
            _thread = new Thread(Loop) { IsBackground = true, Name = "Xamarin.Forms main thread" };
            _thread.Start();
        }

        public bool IsMainThread => Thread.CurrentThread == _thread;

        public int ManagedThreadId => _thread.ManagedThreadId;

        public void Post(Action action)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            _queue.Add(action);
        }

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new MainThreadSynchronizationContext(this));
            foreach (Action action in _queue.GetConsumingEnumerable())
            {
                // An exception from a queued action goes to FormsHost.ReportUnhandledException and
                // the loop moves on to the next action; on Android an exception that escapes a
                // Looper message ends the app.
                try
                {
                    action();
                }
                catch (Exception ex)
                {
                    FormsHost.ReportUnhandledException(ex);
                }
            }
        }
    }

    internal sealed class MainThreadSynchronizationContext : SynchronizationContext
    {
        readonly MainThreadDispatcher _dispatcher;

        public MainThreadSynchronizationContext(MainThreadDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            _dispatcher.Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (_dispatcher.IsMainThread)
            {
                d(state);
                return;
            }
            using (var done = new ManualResetEventSlim())
            {
                Exception error = null;
                _dispatcher.Post(() =>
                {
                    try
                    {
                        d(state);
                    }
                    catch (Exception ex)
                    {
                        error = ex;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                done.Wait();
                if (error != null)
                {
                    throw new InvalidOperationException("Send to the main thread failed.", error);
                }
            }
        }

        public override SynchronizationContext CreateCopy() => this;
    }
}
