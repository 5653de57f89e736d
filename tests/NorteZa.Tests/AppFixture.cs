using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Acr.UserDialogs;
using System.Reflection;
using Microsoft.AspNetCore.Builder;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using RentenorApi;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NorteZa.Tests
{
    /// <summary>
    /// One stand-in server on a free loopback port for the whole run, the app pointed at it
    /// (RENTENOR_API_URL), its settings and database in a folder of their own, and Xamarin.Forms
    /// initialised through the platform stand-in.
    /// </summary>
    public sealed class AppFixture : IDisposable
    {
        public WebApplication Server { get; }

        public RentenorState State => RentenorServer.State(Server);

        public string Folder { get; }

        public AppFixture()
        {
            Folder = Path.Combine(Path.GetTempPath(), "norteza-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Environment.SetEnvironmentVariable("NORTEZA_DB_PATH", Path.Combine(Folder, "norteza.db3"));
            FreshSettings();
            var url = "http://127.0.0.1:" + FreePort();
            Environment.SetEnvironmentVariable("RENTENOR_API_URL", url);
            Server = RentenorServer.Create(url);
            Server.StartAsync().GetAwaiter().GetResult();
            FormsHost.Init(Folder);
        }

        /// <summary>A new settings file: the next start is a first run.</summary>
        public void FreshSettings()
        {
            Environment.SetEnvironmentVariable("NORTEZA_SETTINGS_FILE", Path.Combine(Folder, Guid.NewGuid().ToString("N") + ".json"));
        }

        /// <summary>Creates and starts the real App, as the head does.</summary>
        private App lastApp;
        private DateTime lastPassingPageShown;

        public App Start()
        {
            // Pages that move on by themselves after a few seconds (the progress page, the
            // thank-you pages) navigate through the shared NavigationService, so an earlier App
            // left on one is let finish before the next start.
            if (lastApp != null)
            {
                WaitFor(() => !IsPassingPage(CurrentPage(lastApp)), 10);
            }
            // Each appearance of such a page starts its delayed navigation again (at most 5 s), even
            // when the app has moved on; the next start comes after the last one has run.
            var settled = lastPassingPageShown.AddSeconds(6) - DateTime.UtcNow;
            if (settled > TimeSpan.Zero)
            {
                Thread.Sleep(settled);
            }
            // What an earlier test left open on this device: popups, and unused dialog answers.
            FormsHost.RunOnMainThread(() => PopupNavigation.Instance.PopAllAsync(false)).GetAwaiter().GetResult();
            while (UserDialogs.ConfirmAnswers.TryDequeue(out _))
            {
            }
            while (UserDialogs.ActionSheetAnswers.TryDequeue(out _))
            {
            }
            // On a phone one App lives at a time: the handlers an earlier test's App attached to
            // the device's network state go, so a change of network reaches this App alone.
            var connectivity = CrossConnectivity.Current;
            foreach (var name in new[] { "ConnectivityChanged", "ConnectivityTypeChanged" })
            {
                connectivity.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(connectivity, null);
            }
            // Values the app keeps for the session only: a new start has none.
            NorteZa.Helpers.Settings.Settings.NexusRegistrationStatus = null;
            NorteZa.Helpers.Settings.Settings.NexusPopupPoppedUpCount = 0;
            NorteZa.Helpers.Common.AppLevelCollections.UtilityPayments = new System.Collections.ObjectModel.ObservableCollection<NorteZa.Services.NetworkServices.APIResponseModel.ReferenceDataResult>();
            App app = null;
            FormsHost.Invoke(() =>
            {
                app = new App();
                app.PageAppearing += (sender, page) =>
                {
                    if (IsPassingPage(page))
                    {
                        lastPassingPageShown = DateTime.UtcNow;
                    }
                };
                FormsHost.LoadApplication(app);
            });
            lastApp = app;
            return app;
        }

        private static bool IsPassingPage(Page page)
        {
            return page is NorteZa.PartialViews.Views.ProgressIndicatorPage.View.ProgressIndicatorPage
                || page is NorteZa.UserModule.SignUp.View.SignUpThankyouPage
                || page is NorteZa.UserModule.Delivery.View.ThankyouStratShopingPage;
        }

        /// <summary>Waits on the test thread until the condition, read on the main thread, holds.</summary>
        public static bool WaitFor(Func<bool> condition, int seconds = 20)
        {
            var end = DateTime.UtcNow.AddSeconds(seconds);
            while (DateTime.UtcNow < end)
            {
                if (FormsHost.Invoke(condition))
                {
                    return true;
                }
                Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>The page on top of the app's navigation stack.</summary>
        public static Page CurrentPage(App app)
        {
            return FormsHost.Invoke(() =>
            {
                var page = app.MainPage;
                while (true)
                {
                    if (page is MasterDetailPage master)
                    {
                        page = master.Detail;
                    }
                    else if (page is NavigationPage navigation)
                    {
                        page = navigation.CurrentPage;
                    }
                    else
                    {
                        return page;
                    }
                }
            });
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            Server.StopAsync().GetAwaiter().GetResult();
        }
    }

    [CollectionDefinition("app")]
    public class AppCollection : ICollectionFixture<AppFixture>
    {
    }
}
