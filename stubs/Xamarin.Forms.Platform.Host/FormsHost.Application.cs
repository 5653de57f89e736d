// Stand-in for FormsAppCompatActivity.LoadApplication and the activity lifecycle on Android:
// shows the application's pages (Appearing/Disappearing, modal stack) and sends start/sleep/resume.
using System;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms.Platform.Host
{
    public static partial class FormsHost
    {
        static readonly ConditionalWeakTable<Application, HostApplicationPlatform> s_platforms =
            new ConditionalWeakTable<Application, HostApplicationPlatform>();

        /// <summary>Like LoadApplication on Android: makes app current, takes over its modal stack, calls OnStart and
        /// sends Appearing to the main page. From then on pushes, pops, modal pushes, MainPage/Detail/CurrentPage
        /// changes send Appearing/Disappearing as the phone would. Call on the main thread.</summary>
        public static void LoadApplication(Application app)
        {
            if (app == null)
            {
                throw new ArgumentNullException(nameof(app));
            }
            EnsureMainThread(nameof(LoadApplication));
            Application.SetCurrentApplication(app);
            if (s_platforms.TryGetValue(app, out _))
            {
                return;
            }
            var platform = new HostApplicationPlatform(app);
            s_platforms.Add(app, platform);
            app.NavigationProxy.Inner = platform;
            app.SendStart();
            platform.Refresh();
        }

        /// <summary>Like the activity going to the background: calls OnSleep.</summary>
        public static void Sleep(Application app)
        {
            EnsureMainThread(nameof(Sleep));
            app.SendSleep();
        }

        /// <summary>Like the activity coming back: calls OnResume.</summary>
        public static void Resume(Application app)
        {
            EnsureMainThread(nameof(Resume));
            app.SendResume();
        }

        static void EnsureMainThread(string member)
        {
            if (!Dispatcher.IsMainThread)
            {
                throw new InvalidOperationException("FormsHost." + member + " must be called on the main thread (use FormsHost.Invoke or RunOnMainThread).");
            }
        }
    }
}
