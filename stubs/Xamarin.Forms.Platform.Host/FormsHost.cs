// Stand-in for Xamarin.Forms.Forms.Init on Android: sets up Device (platform services, info, idiom,
// flags), the system resources, dispatcher, ticker and property store, and owns the main thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    /// <summary>Runs Xamarin.Forms without a device: call Init once, then touch Forms objects on the main thread.</summary>
    public static partial class FormsHost
    {
        static readonly object s_initLock = new object();
        static readonly List<Uri> s_openedUris = new List<Uri>();
        static MainThreadDispatcher s_dispatcher;

        /// <summary>True once Init has run.</summary>
        public static bool IsInitialized => s_dispatcher != null;

        /// <summary>Folder that holds Application.Properties and the isolated storage.</summary>
        public static string DataFolder { get; private set; }

        /// <summary>True when the current thread is the Xamarin.Forms main thread.</summary>
        public static bool IsMainThread => s_dispatcher != null && s_dispatcher.IsMainThread;

        /// <summary>Managed thread id of the main thread.</summary>
        public static int MainThreadId => Dispatcher.ManagedThreadId;

        /// <summary>Raised (on the main thread) for exceptions thrown by queued work, timers and async void methods.
        /// Without a handler they are written to standard error.</summary>
        public static event EventHandler<Exception> UnhandledException;

        /// <summary>Raised when Application.Quit (or Device's QuitApplication) is called.</summary>
        public static event EventHandler QuitRequested;

        /// <summary>URIs given to Device.OpenUri / the platform's OpenUriAction, oldest first.</summary>
        public static IReadOnlyList<Uri> OpenedUris
        {
            get
            {
                lock (s_openedUris)
                {
                    return s_openedUris.ToArray();
                }
            }
        }

        /// <summary>Sets up Xamarin.Forms as Forms.Init does on an Android phone. Data lives in a temp folder.</summary>
        public static void Init()
        {
            Init(null);
        }

        /// <summary>Sets up Xamarin.Forms; application properties and storage live in dataFolder (created if needed).
        /// Calling it again does nothing.</summary>
        public static void Init(string dataFolder)
        {
            lock (s_initLock)
            {
                if (s_dispatcher != null)
                {
                    return;
                }
                DataFolder = dataFolder ?? Path.Combine(Path.GetTempPath(), "Xamarin.Forms.Platform.Host");
                Directory.CreateDirectory(DataFolder);

                var dispatcher = new MainThreadDispatcher();
                Device.PlatformServices = new HostPlatformServices(dispatcher, Path.Combine(DataFolder, "IsolatedStorage"));
                Device.Info = new HostDeviceInfo();
                Device.SetIdiom(TargetIdiom.Phone);
                Device.SetFlowDirection(FlowDirection.LeftToRight);
                Device.SetFlags(new List<string>());

                var hostDispatcher = new HostDispatcher(dispatcher);
                DependencyService.RegisterSingleton<IDispatcherProvider>(hostDispatcher);
                DependencyService.RegisterSingleton<ISystemResourcesProvider>(new HostSystemResources());
                DependencyService.RegisterSingleton<IDeserializer>(new HostDeserializer(DataFolder));
                SubscribeToAlerts();

                s_dispatcher = dispatcher;
            }
        }

        static MainThreadDispatcher Dispatcher
        {
            get
            {
                MainThreadDispatcher dispatcher = s_dispatcher;
                if (dispatcher == null)
                {
                    throw new InvalidOperationException("Call FormsHost.Init() first.");
                }
                return dispatcher;
            }
        }

        /// <summary>Queues an action on the main thread and returns at once.</summary>
        public static void BeginInvoke(Action action)
        {
            Dispatcher.Post(action);
        }

        /// <summary>Runs an action on the main thread and waits for it (inline when already there).</summary>
        public static void Invoke(Action action)
        {
            Invoke<object>(() =>
            {
                action();
                return null;
            });
        }

        /// <summary>Runs a function on the main thread and returns its result (inline when already there).</summary>
        public static T Invoke<T>(Func<T> func)
        {
            if (Dispatcher.IsMainThread)
            {
                return func();
            }
            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Dispatcher.Post(() =>
            {
                try
                {
                    source.SetResult(func());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
            });
            return source.Task.GetAwaiter().GetResult();
        }

        /// <summary>Starts async work on the main thread (its awaits resume there); the task ends when the work ends.
        /// From another thread it is safe to block on the result; on the main thread, await it instead.</summary>
        public static Task RunOnMainThread(Func<Task> work)
        {
            return RunOnMainThread<object>(async () =>
            {
                await work();
                return null;
            });
        }

        /// <summary>Starts async work with a result on the main thread; see RunOnMainThread(Func&lt;Task&gt;).</summary>
        public static Task<T> RunOnMainThread<T>(Func<Task<T>> work)
        {
            if (Dispatcher.IsMainThread)
            {
                return work();
            }
            var source = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
            Dispatcher.Post(async () =>
            {
                try
                {
                    source.SetResult(await work());
                }
                catch (Exception ex)
                {
                    source.SetException(ex);
                }
            });
            return source.Task;
        }

        /// <summary>Waits until everything queued on the main thread before this call has run.
        /// Returns false on timeout. Must not be called on the main thread.</summary>
        public static bool Flush(TimeSpan timeout)
        {
            if (Dispatcher.IsMainThread)
            {
                throw new InvalidOperationException("Flush would wait for itself on the main thread.");
            }
            var done = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            Dispatcher.Post(() => done.TrySetResult(true));
            return done.Task.Wait(timeout);
        }

        internal static void ReportUnhandledException(Exception ex)
        {
            EventHandler<Exception> handler = UnhandledException;
            if (handler != null)
            {
                handler(null, ex);
            }
            else
            {
                Console.Error.WriteLine("[FormsHost] Unhandled exception on the main thread: " + ex);
            }
        }

        internal static void RecordOpenedUri(Uri uri)
        {
            lock (s_openedUris)
            {
                s_openedUris.Add(uri);
            }
        }

        internal static void RecordQuit()
        {
            QuitRequested?.Invoke(null, EventArgs.Empty);
        }
    }
}
