/*
 * Checks how the app reacts to connectivity events from the plugin. After a fresh start reaches
 * onboarding, the test reports no connection. It expects the connection-lost page and
 * app.IsInternet false. It then reports Wi-Fi again and expects onboarding to come back with
 * IsInternet true. The plugin is switched on the Forms thread through the test host's
 * ConnectivityImplementation, whose SetConnected raises the change the app listens for.
 */
using NorteZa.Onboarding.View;
using NorteZa.PartialViews.Views.FailPages.ConnectionLost.View;
using Plugin.Connectivity;
using Plugin.Connectivity.Abstractions;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.FailPages
{
    [Collection("app")]
    public class ConnectionLostTests
    {
        private readonly AppFixture fixture;

        public ConnectionLostTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void LosingTheNetworkShowsConnectionLostAndItsReturnGoesBack()
        {
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            var connectivity = (ConnectivityImplementation)CrossConnectivity.Current;
            try
            {
                FormsHost.Invoke(() => connectivity.SetConnected(false));
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ConnectionLostPage), "connection lost shown");
                Assert.False(app.IsInternet);

                FormsHost.Invoke(() => connectivity.SetConnected(true, ConnectionType.WiFi));
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage && app.IsInternet), "back on onboarding");
            }
            finally
            {
                // This runs even when an assertion fails, so the connectivity state shared by the
                // "app" collection is always left connected on Wi-Fi for the tests after this one.
                FormsHost.Invoke(() => connectivity.SetConnected(true, ConnectionType.WiFi));
            }
        }
    }
}
