using System;
using System.Linq;
using System.Threading;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms.Platform.Host;

namespace NorteZa.Droid
{
    /// <summary>
    /// The start on this machine: what MainActivity does on a phone. Xamarin.Forms is initialised
    /// through the platform stand-in, the real App is created and started, and once the start has
    /// settled the page on screen is printed (page stack and open popups).
    /// </summary>
    public static class MainActivity
    {
        public static int Main(string[] args)
        {
            // The theme the activity sets before Forms starts.
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Resource.Style).TypeHandle);
            FormsHost.Init();

            App app = null;
            FormsHost.Invoke(() =>
            {
                app = new App();
                FormsHost.LoadApplication(app);
            });

            Console.WriteLine(WaitForScreen(app, TimeSpan.FromSeconds(30)));
            return 0;
        }

        /// <summary>
        /// Waits until the screen has stayed the same for two seconds (the start navigates and
        /// checks the version on its own tasks), then describes it. The progress page a signed-in
        /// start shows waits five seconds before it moves on, so it never counts as settled.
        /// </summary>
        public static string WaitForScreen(App app, TimeSpan limit)
        {
            var end = DateTime.UtcNow + limit;
            string last = null;
            var stableSince = DateTime.UtcNow;
            while (DateTime.UtcNow < end)
            {
                Thread.Sleep(250);
                var now = Describe(app);
                if (now != last)
                {
                    last = now;
                    stableSince = DateTime.UtcNow;
                }
                else if (app.MainPage != null && DateTime.UtcNow - stableSince > TimeSpan.FromSeconds(2) && !FormsHost.Invoke(() =>
                    app.MainPage.Navigation.NavigationStack.LastOrDefault() is NorteZa.PartialViews.Views.ProgressIndicatorPage.View.ProgressIndicatorPage))
                {
                    break;
                }
            }
            return last;
        }

        public static string Describe(App app)
        {
            return FormsHost.Invoke(() =>
            {
                var text = FormsHost.Describe(app);
                var popups = PopupNavigation.Instance.PopupStack;
                return text + Environment.NewLine + "Popups: " +
                    (popups.Count == 0 ? "none" : string.Join(", ", popups.Select(p => p.GetType().Name)));
            });
        }
    }
}
