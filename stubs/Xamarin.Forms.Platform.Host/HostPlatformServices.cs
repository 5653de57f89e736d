// Stand-in for the Xamarin.Forms Android platform services (what Forms.Init assigns to
// Device.PlatformServices): main-thread dispatch, timers, hashes, named sizes, storage and URIs.
using System;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostPlatformServices : IPlatformServices
    {
        static readonly HttpClient s_http = new HttpClient();
        readonly MainThreadDispatcher _dispatcher;
        readonly string _storageFolder;

        public HostPlatformServices(MainThreadDispatcher dispatcher, string storageFolder)
        {
            _dispatcher = dispatcher;
            _storageFolder = storageFolder;
        }

        public bool IsInvokeRequired => !_dispatcher.IsMainThread;

        public string RuntimePlatform => Device.Android;

        /// <summary>
        /// Always Light here; on Android the value follows the device's night-mode setting.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;

        public void BeginInvokeOnMainThread(Action action)
        {
            _dispatcher.Post(action);
        }

        public Ticker CreateTicker()
        {
            return new HostTicker(_dispatcher);
        }

        public Assembly[] GetAssemblies()
        {
            return AppDomain.CurrentDomain.GetAssemblies();
        }

        public string GetHash(string input)
        {
            return Hex(SHA256.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty)));
        }

        public string GetMD5Hash(string input)
        {
            return Hex(MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty)));
        }

        static string Hex(byte[] bytes)
        {
            return Convert.ToHexString(bytes).ToLowerInvariant();
        }

        // Sizes in dp, close to what Android Forms reports for its text appearances.
        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro:
                    return useOldSizes ? 9 : 10;
                case NamedSize.Small:
                    return useOldSizes ? 12 : 14;
                case NamedSize.Medium:
                    return useOldSizes ? 14 : 17;
                case NamedSize.Large:
                    return useOldSizes ? 18 : 22;
                case NamedSize.Body:
                    return 16;
                case NamedSize.Header:
                    return 96;
                case NamedSize.Title:
                    return 24;
                case NamedSize.Subtitle:
                    return 16;
                case NamedSize.Caption:
                    return 12;
                default:
                    if (targetElementType != null && (typeof(Entry).IsAssignableFrom(targetElementType)
                        || typeof(Editor).IsAssignableFrom(targetElementType)
                        || typeof(SearchBar).IsAssignableFrom(targetElementType)))
                    {
                        return 18;
                    }
                    return 14;
            }
        }

        public Color GetNamedColor(string name)
        {
            return Color.Default;
        }

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using (HttpResponseMessage response = await s_http.GetAsync(uri, cancellationToken).ConfigureAwait(false))
            {
                if (!response.IsSuccessStatusCode)
                {
                    return null;
                }
                var copy = new MemoryStream();
                await response.Content.CopyToAsync(copy, cancellationToken).ConfigureAwait(false);
                copy.Position = 0;
                return copy;
            }
        }

        public IIsolatedStorageFile GetUserStoreForApplication()
        {
            return new HostIsolatedStorage(_storageFolder);
        }

        /// <summary>
        /// The URI is only recorded through FormsHost here; on Android it is opened in another app
        /// through a view intent.
        /// </summary>
        public void OpenUriAction(Uri uri)
        {
            FormsHost.RecordOpenedUri(uri);
        }

        public void QuitApplication()
        {
            FormsHost.RecordQuit();
        }

        // Nothing is drawn, so native sizes are a rough estimate from the text and font size.
        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
        {
            string text = null;
            double fontSize = 14;
            if (view is Label label)
            {
                text = label.Text;
                fontSize = label.FontSize;
            }
            else if (view is Button button)
            {
                text = button.Text;
                fontSize = button.FontSize;
            }
            if (string.IsNullOrEmpty(text) || fontSize <= 0)
            {
                return new SizeRequest(new Size(0, 0));
            }
            // Example: a Label with 5 characters at size 14 asks for 38.5 by 18.2; with a width
            // constraint of 20 that is Math.Ceiling(38.5 / 20) = 2 lines, so 20 by 36.4.
            var size = new Size(text.Length * fontSize * 0.55, fontSize * 1.3);
            if (!double.IsInfinity(widthConstraint) && widthConstraint > 0 && size.Width > widthConstraint)
            {
                double lines = Math.Ceiling(size.Width / widthConstraint);
                size = new Size(widthConstraint, size.Height * lines);
            }
            return new SizeRequest(size);
        }

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            new HostTimer(_dispatcher, interval, callback).Start();
        }
    }

    /// <summary>A Device.StartTimer timer: ticks on a pool thread, runs the callback on the main thread.</summary>
    internal sealed class HostTimer
    {
        // Running timers are kept here so the garbage collector does not stop them.
        static readonly System.Collections.Generic.HashSet<HostTimer> s_running = new System.Collections.Generic.HashSet<HostTimer>();
        readonly MainThreadDispatcher _dispatcher;
        readonly TimeSpan _interval;
        readonly Func<bool> _callback;
        Timer _timer;

        public HostTimer(MainThreadDispatcher dispatcher, TimeSpan interval, Func<bool> callback)
        {
            _dispatcher = dispatcher;
            _interval = interval < TimeSpan.Zero ? TimeSpan.Zero : interval;
            _callback = callback;
        }

        public void Start()
        {
            _timer = new Timer(_ => _dispatcher.Post(Tick), null, Timeout.Infinite, Timeout.Infinite);
            lock (s_running)
            {
                s_running.Add(this);
            }
            _timer.Change(_interval, Timeout.InfiniteTimeSpan);
        }

        void Tick()
        {
            bool again = false;
            try
            {
                again = _callback();
            }
            finally
            {
                // The next interval starts after the callback, so ticks never overlap.
                if (again)
                {
                    _timer.Change(_interval, Timeout.InfiniteTimeSpan);
                }
                else
                {
                    _timer.Dispose();
                    lock (s_running)
                    {
                        s_running.Remove(this);
                    }
                }
            }
        }
    }
}
