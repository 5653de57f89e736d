// Stand-in for the Android IDispatcher / IDispatcherProvider: every element dispatches to the one
// main thread.
using System;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostDispatcher : IDispatcher, IDispatcherProvider
    {
        readonly MainThreadDispatcher _dispatcher;

        public HostDispatcher(MainThreadDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public bool IsInvokeRequired => !_dispatcher.IsMainThread;

        public void BeginInvokeOnMainThread(Action action)
        {
            _dispatcher.Post(action);
        }

        public IDispatcher GetDispatcher(object context)
        {
            return this;
        }
    }
}
