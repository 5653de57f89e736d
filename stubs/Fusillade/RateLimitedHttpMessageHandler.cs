// Stand-in for Fusillade: a handler that lets a few requests run at once and, when more wait,
// sends the most urgent first (then oldest first). Each request goes on to the inner handler, an
// HttpClientHandler unless another is given.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Fusillade
{
    public class RateLimitedHttpMessageHandler : DelegatingHandler
    {
        /// <summary>How many requests run at once across all these handlers.</summary>
        public const int MaxConcurrentRequests = 4;

        private static readonly PriorityGate Gate = new PriorityGate(MaxConcurrentRequests);

        public RateLimitedHttpMessageHandler(HttpMessageHandler handler, Priority basePriority)
            : base(handler ?? new HttpClientHandler())
        {
            BasePriority = basePriority;
        }

        public Priority BasePriority { get; }

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            await Gate.EnterAsync((int)BasePriority, cancellationToken).ConfigureAwait(false);
            try
            {
                return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
            }
            finally
            {
                Gate.Exit();
            }
        }

        /// <summary>A counting gate whose waiters are released by priority, then in arrival order.</summary>
        private sealed class PriorityGate
        {
            private readonly object sync = new object();
            private readonly List<Waiter> waiting = new List<Waiter>();
            private readonly int limit;
            private int running;

            public PriorityGate(int limit)
            {
                this.limit = limit;
            }

            public Task EnterAsync(int priority, CancellationToken cancellationToken)
            {
                Waiter waiter;
                lock (sync)
                {
                    if (running < limit && waiting.Count == 0)
                    {
                        running++;
                        return Task.CompletedTask;
                    }
                    waiter = new Waiter(priority);
                    // Behind every waiter of the same or higher priority.
                    int index = waiting.FindIndex(w => w.Priority < priority);
                    waiting.Insert(index < 0 ? waiting.Count : index, waiter);
                }
                if (cancellationToken.CanBeCanceled)
                {
                    CancellationTokenRegistration registration = cancellationToken.Register(() =>
                    {
                        bool removed;
                        lock (sync)
                        {
                            removed = waiting.Remove(waiter);
                        }
                        if (removed)
                        {
                            waiter.Completion.TrySetCanceled(cancellationToken);
                        }
                    });
                    waiter.Completion.Task.ContinueWith(t => registration.Dispose(), TaskScheduler.Default);
                }
                return waiter.Completion.Task;
            }

            public void Exit()
            {
                Waiter next = null;
                lock (sync)
                {
                    if (waiting.Count > 0)
                    {
                        // The slot passes straight to the next waiter, so running stays the same.
                        next = waiting[0];
                        waiting.RemoveAt(0);
                    }
                    else
                    {
                        running--;
                    }
                }
                next?.Completion.TrySetResult(true);
            }
        }

        private sealed class Waiter
        {
            public Waiter(int priority)
            {
                Priority = priority;
            }

            public int Priority { get; }

            public TaskCompletionSource<bool> Completion { get; } =
                new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        }
    }
}
