using System;
using System.Threading;

namespace NorteZa.Services.CountdownService
{
    /// <summary>
    /// Calls the callback once every Interval (one second) from Start until Stop; the callback
    /// keeps the remaining time and calls Stop at zero (the OTP screens' two-minute countdown).
    /// One countdown runs at a time: Start replaces a running one. Ticks come from a timer
    /// thread, one after another, never overlapping.
    /// </summary>
    public class CountdownService : ICountdownService
    {
        readonly object sync = new object();
        Timer timer;
        Action tick;
        // Stands for the running countdown; a tick of a stopped or replaced one carries another.
        object run;

        public TimeSpan Interval { get; set; } = TimeSpan.FromSeconds(1);

        public bool IsRunning
        {
            get
            {
                lock (sync)
                {
                    return timer != null;
                }
            }
        }

        public void Start(Action callback)
        {
            if (callback == null)
            {
                throw new ArgumentNullException(nameof(callback));
            }
            lock (sync)
            {
                StopTimer();
                tick = callback;
                run = new object();
                timer = new Timer(OnTick, run, Interval, Interval);
            }
        }

        public void Stop()
        {
            lock (sync)
            {
                StopTimer();
            }
        }

        void OnTick(object state)
        {
            // The tick runs under the lock, so it never overlaps the next one and a Stop (or a
            // new Start) made before it runs cancels it: only the current countdown's callback
            // is called.
            lock (sync)
            {
                if (timer == null || !ReferenceEquals(state, run))
                {
                    return;
                }
                tick();
            }
        }

        void StopTimer()
        {
            timer?.Dispose();
            timer = null;
            tick = null;
            run = null;
        }
    }
}
