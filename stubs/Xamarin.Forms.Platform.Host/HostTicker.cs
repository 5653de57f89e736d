// Stand-in for the Android animation ticker (Choreographer frames): a 16 ms System.Threading.Timer
// that signals Xamarin.Forms animations on the main thread, so FadeTo/TranslateTo/ScaleTo complete.
using System.Threading;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostTicker : Ticker
    {
        const int FrameMilliseconds = 16;
        static HostTicker s_active; // keeps the running timer reachable
        readonly MainThreadDispatcher _dispatcher;
        readonly object _lock = new object();
        Timer _timer;
        int _framePending;

        public HostTicker(MainThreadDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        protected override void EnableTimer()
        {
            lock (_lock)
            {
                if (_timer == null)
                {
                    s_active = this;
                    _timer = new Timer(OnTimer, null, FrameMilliseconds, FrameMilliseconds);
                }
            }
        }

        protected override void DisableTimer()
        {
            lock (_lock)
            {
                _timer?.Dispose();
                _timer = null;
            }
        }

        void OnTimer(object state)
        {
            // At most one frame waits in the main-thread queue at a time.
            if (Interlocked.Exchange(ref _framePending, 1) == 1)
            {
                return;
            }
            _dispatcher.Post(() =>
            {
                Interlocked.Exchange(ref _framePending, 0);
                lock (_lock)
                {
                    if (_timer == null)
                    {
                        return;
                    }
                }
                SendSignals();
            });
        }
    }
}
