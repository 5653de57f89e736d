/*
 * End-to-end start-up tests that boot the app through the shared fixture against a running server,
 * then check which page it settles on, which dialogs it logs and what the server holds afterwards.
 * Each test resets stored settings with FreshSettings and then calls Start. It polls with WaitFor
 * because navigation runs asynchronously, and every touch of a page or view model goes through
 * FormsHost.Invoke. Helpers post straight to the server's dev routes to create users and sessions.
 * The server's in-memory state is read or edited only under its Sync lock, and tests that change
 * server settings put them back in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Text.Json.Nodes;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Onboarding.View;
using NorteZa.Onboarding.ViewModel;
using NorteZa.PartialViews.Views.FailPages.ConnectionLost.View;
using NorteZa.Services.NavigationServices;
using NorteZa.UserModule.OTP.View;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.Model;
using NorteZa.UserModule.SignIn.View;
using NorteZa.Utills.DependencyInjection;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;
using ProgressPage = NorteZa.PartialViews.Views.ProgressIndicatorPage.View.ProgressIndicatorPage;

namespace NorteZa.Tests.Start
{
    /// <summary>
    /// Puts this class in the "app" collection with the other classes that use the one shared
    /// fixture. xUnit runs the tests of a collection one at a time, so the global settings, dialog
    /// log and server state these tests reset are not touched concurrently.
    /// </summary>
    [Collection("app")]
    public class StartTests
    {
        /// <summary>
        /// Title of the optional update prompt. The first-run test checks that it is absent, and
        /// the version test waits for it as a confirm dialog.
        /// </summary>
        private const string UpdateTitle = "Stay Up-to-date";

        private readonly AppFixture fixture;

        public StartTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void FirstRunShowsOnboarding()
        {
            // Settings are reset, then the dialog log is cleared, then the app is started. The
            // start therefore behaves as a first install and the log holds only its own dialogs.
            fixture.FreshSettings();
            UserDialogs.ClearLog();
            var app = fixture.Start();

            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            // The server's version is the app's own: no update prompt.
            System.Threading.Thread.Sleep(1000);
            // An absence cannot be polled for, so the pause above gives the start-up version check
            // time to log a dialog before the log is inspected.
            Assert.DoesNotContain(UserDialogs.Log, d => d.Title == UpdateTitle);
        }

        [Fact]
        public void SignedInStartRefreshesTheTokenAndOpensHome()
        {
            fixture.FreshSettings();
            // The account and default delivery address are prepared at the server before the app
            // starts, so the sign-in below is expected to land on the home page.
            var phone = CreateUserWithDeliveryAddress();

            // Sign in as the app does: onboarding's skip opens the phone page, whose request sends
            // the code and opens the code page; the code from the server's outbox is typed in.
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            // Runs the skip command of the view model bound to the onboarding page, on the host
            // thread, as a tap would.
            FormsHost.Invoke(() => ((ICommand)((OnBoardingViewModel)AppFixture.CurrentPage(app).BindingContext).ICommandSkipButtonTapped).Execute(null));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            // The code request is posted here rather than by the phone page, with countryId "1".
            // The server's result supplies the correlation id and the number the code is addressed
            // to.
            var sent = Post("user-service/authenticate", new JsonObject { ["action"] = "login", ["attributes"] = new JsonObject { ["phoneNumber"] = phone, ["countryId"] = "1" } });
            // Builds the parameter the code page's view model receives. It combines the number as
            // the server returned it with the typed local number in mobileNo.
            var login = new LoginResult { correlationId = (string)sent["result"]["correlationId"], phoneNumber = (string)sent["result"]["phoneNumber"], countryId = "1", mobileNo = phone };
            // Opens the code page through the app's own navigation service with that parameter.
            FormsHost.Invoke(() => Locator.Instance.Resolve<INavigationService>().NavigateToAsync<SignInOTPpageViewModel>(login));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage));
            // The code is read from the server's outbox under the number the server returned, not
            // the local one.
            var code = fixture.State.LastMessageTo(login.phoneNumber).Code;
            FormsHost.Invoke(() =>
            {
                var vm = (SignInOTPpageViewModel)AppFixture.CurrentPage(app).BindingContext;
                // The code is split one character per entry box, and the fourth box takes the rest
                // of the string. For example, 1234 fills the boxes with 1, 2, 3 and 4.
                vm.otp1 = code.Substring(0, 1);
                vm.otp2 = code.Substring(1, 1);
                vm.otp3 = code.Substring(2, 1);
                vm.otp4 = code.Substring(3);
                vm.CommandSignInOTPBtnClicked.Execute(null);
            });
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage));
            // Kept so the test can prove that the restart replaces this token rather than reusing
            // it.
            var signedInRefresh = AppSettings.currentRefreshToken;

            // The next start with those settings: the progress page, a token refresh at the server,
            // then home.
            var restarted = fixture.Start();
            // The progress page must show before home does, because it is the start path taken
            // when tokens are stored.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(restarted) is ProgressPage, 5));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(restarted) is HomaMaincategoryPage));
            // A refresh at start-up must store a new refresh token.
            Assert.NotEqual(signedInRefresh, AppSettings.currentRefreshToken);
            // Under the server's lock, no session may still hold the old refresh token. Some
            // session must pair the new refresh token with the stored access token, which shows
            // that the app saved the pair the server issued.
            lock (fixture.State.Sync)
            {
                Assert.DoesNotContain(fixture.State.Sessions.Values, s => s.RefreshToken == signedInRefresh);
                Assert.Contains(fixture.State.Sessions.Values, s => s.RefreshToken == AppSettings.currentRefreshToken && s.AccessToken == AppSettings.CurrentAccessToken);
            }
        }

        [Fact]
        public void SignedInStartWithABadSessionSignsOutOrReportsTheEndedSession()
        {
            // An access token the app cannot read: signed out, back to the phone page.
            fixture.FreshSettings();
            // Marks the app as past its first run and signed in, but with an access token that
            // cannot be parsed.
            StoreSession("not-a-token", "no-refresh");
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            // Signing out sets the sign-out flag and clears both stored tokens to empty strings.
            Assert.True(AppSettings.isSignout);
            Assert.Equal(string.Empty, AppSettings.CurrentAccessToken);
            Assert.Equal(string.Empty, AppSettings.currentRefreshToken);

            // A session the server ended (the account was deleted): its refusal is shown.
            fixture.FreshSettings();
            // A real session for a random number starting with 77, signed in directly at the
            // server. The result node holds its tokens.
            var signedIn = SignInAtServer("77" + new Random().Next(1000000, 9999999))["result"];
            // Deleting the account with that access token ends the session at the server. The app
            // is then given the ended tokens below.
            Post("user-service/UserDelete", new JsonObject { ["action"] = "delete" }, (string)signedIn["accessToken"]);
            StoreSession((string)signedIn["accessToken"], (string)signedIn["refreshToken"]);
            UserDialogs.ClearLog();
            var restarted = fixture.Start();
            // The server's refusal reaches the user as an alert with exactly this text.
            Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "alert" && d.Message == "Your session has ended. Please sign in again.")));
            // After the alert the app stays on the progress page instead of moving on.
            Assert.IsType<ProgressPage>(AppFixture.CurrentPage(restarted));
        }

        [Fact]
        public void VersionChangedAtTheServerShowsTheUpdatePromptAndOpensTheStore()
        {
            // The returned entries are edited in place under the server's lock. The finally block
            // restores them so that later tests in the collection see the usual values.
            var version = AndroidVersionSetting("CurrentAndriodVersion");
            var force = AndroidVersionSetting("ForceUpdateAndriod");
            try
            {
                lock (fixture.State.Sync)
                {
                    // A server version that differs from the app's should mark the version as
                    // changed.
                    version["CurrentAndriodVersion"] = "1.7.0";
                }
                fixture.FreshSettings();
                UserDialogs.ClearLog();
                Launcher.ClearOpenedUris();
                // Queues the answer for the next confirm dialog. True accepts the update prompt,
                // which is expected to open the store listing.
                UserDialogs.ConfirmAnswers.Enqueue(true);
                var app = fixture.Start();

                Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "confirm" && d.Title == UpdateTitle), 10));
                // The launcher records every opened address, so the accepted prompt must leave the
                // store address in that record.
                Assert.True(AppFixture.WaitFor(() => Launcher.OpenedUris.Contains("market://details?id=com.eltetia.norteza"), 5));
                // The app's flags must show the version as changed but the update as not forced.
                Assert.True(app.IsVersionChanged);
                Assert.False(app.IsForcetoUpdate);

                // A forced update: an alert, not a choice.
                lock (fixture.State.Sync)
                {
                    // With the version still different, forcing the update turns the prompt into
                    // an alert titled "Update Required", and the optional confirm must not appear.
                    force["ForceUpdateAndriod"] = "true";
                }
                fixture.FreshSettings();
                UserDialogs.ClearLog();
                var forced = fixture.Start();
                Assert.True(AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "alert" && d.Title == "Update Required"), 10));
                Assert.True(forced.IsForcetoUpdate);
                Assert.DoesNotContain(UserDialogs.Log, d => d.Title == UpdateTitle);
            }
            finally
            {
                // Runs even when an assertion fails, so the shared server settings return to the
                // values the other tests expect.
                lock (fixture.State.Sync)
                {
                    version["CurrentAndriodVersion"] = "1.6.1";
                    force["ForceUpdateAndriod"] = "false";
                }
            }
        }

        [Fact]
        public void ConnectionLossPushesConnectionLostAndItsReturnPopsIt()
        {
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            // Copies the navigation stack into a list on the host thread, so it can be compared
            // once the connection returns.
            var before = FormsHost.Invoke(() => app.MainPage.Navigation.NavigationStack.ToList());
            // The fixture's connectivity implementation can be switched between connected and
            // disconnected.
            var network = (ConnectivityImplementation)CrossConnectivity.Current;
            try
            {
                // Dropping the connection must push the connection-lost page on top of the current
                // page.
                FormsHost.Invoke(() => network.SetConnected(false));
                Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ConnectionLostPage));
            }
            finally
            {
                // Restored in finally so that a failed wait does not leave the shared connectivity
                // offline for later tests.
                FormsHost.Invoke(() => network.SetConnected(true));
            }
            // Restoring the connection must pop the connection-lost page, leaving the same pages
            // in the same order as before.
            Assert.True(AppFixture.WaitFor(() => app.MainPage.Navigation.NavigationStack.SequenceEqual(before)));
        }

        [Fact]
        public void NavigationServiceOpensEveryMappedPage()
        {
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));

            var failures = new List<string>();
            // Takes the view-model-to-page map from the real navigation service through the nested
            // subclass and tries each pair in turn. Failures are collected so that one run reports
            // them all.
            foreach (var map in new MappedPages().Mappings)
            {
                var error = FormsHost.Invoke(() =>
                {
                    try
                    {
                        // As CreateAndBindPage / CreateAndBindPopupPage do, without their catch.
                        var page = Activator.CreateInstance(map.Value);
                        if (!(page is Page) || (typeof(PopupPage).IsAssignableFrom(map.Value) && !(page is PopupPage)))
                        {
                            return "not a page";
                        }
                        // The view model is resolved by its type from the app's container, bound
                        // to the page, and then initialized with a null parameter.
                        var viewModel = (NorteZa.Helpers.DIBaseViewModel.BaseViewModel)Locator.Instance.Resolve(map.Key);
                        ((Page)page).BindingContext = viewModel;
                        viewModel.PreInitializeParameters(null);
                        return null;
                    }
                    catch (Exception e)
                    {
                        // Activator wraps constructor exceptions in TargetInvocationException, so
                        // the inner exception is unwrapped to report the real error.
                        var inner = e is System.Reflection.TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                        return inner.GetType().Name + ": " + inner.Message;
                    }
                });
                // Only popup pages that were built and bound without error are also opened through
                // the popup path.
                if (error == null && typeof(PopupPage).IsAssignableFrom(map.Value))
                {
                    // Popups also open through the popup path onto the popup stack.
                    error = FormsHost.Invoke(() =>
                    {
                        // NavigateToPopupAsync is generic over the view model type, so reflection
                        // closes it over this map key and then invokes it with a null parameter.
                        var open = typeof(INavigationService).GetMethod(nameof(INavigationService.NavigateToPopupAsync)).MakeGenericMethod(map.Key);
                        // ContinueWith turns a fault into its base exception's message and a
                        // success into null. When the result is null, the top of the popup stack
                        // must be the mapped page type.
                        return (System.Threading.Tasks.Task)open.Invoke(Locator.Instance.Resolve<INavigationService>(), new object[] { null });
                    }).ContinueWith(t => t.Exception?.GetBaseException().Message).Result
                        ?? FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.LastOrDefault()?.GetType() == map.Value ? null : "not on the popup stack");
                    // All popups are removed without animation after each check, so the next
                    // mapping starts with an empty popup stack.
                    FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false)).Wait();
                }
                if (error != null)
                {
                    failures.Add(map.Key.Name + " -> " + map.Value.Name + ": " + error);
                }
            }
            // The message lists each failure on its own line in the form "view model -> page:
            // error".
            Assert.True(failures.Count == 0, string.Join(Environment.NewLine, failures));
        }

        /// <summary>
        /// A returning customer made through the server's own routes: signed in by code, account
        /// created, a delivery address saved (it becomes the default). Returns the mobile number.
        /// </summary>
        private string CreateUserWithDeliveryAddress()
        {
            // Produces 77 followed by seven random digits, such as 771234567, so each run is
            // likely to get a number no earlier run used.
            var phone = "77" + new Random().Next(1000000, 9999999);
            // Every later request for this user carries the access token obtained by verifying the
            // code.
            var token = (string)SignInAtServer(phone)["result"]["accessToken"];
            Post("user-service/account", new JsonObject { ["action"] = "create", ["attributes"] = new JsonObject { ["firstName"] = "Nimal", ["lastName"] = "Perera" } }, token);
            Post("user-service/deliveryaddress", new JsonObject { ["action"] = "add", ["attributes"] = new JsonObject { ["address1"] = "12", ["address2"] = "Galle Road", ["isMe"] = true } }, token);
            return phone;
        }

        /// <summary>Asks for a code and signs in with it, as the sign-in pages do; returns the answer.</summary>
        private JsonNode SignInAtServer(string phone)
        {
            // The login request sends only the local number. The server answers with its own form
            // of the number and the correlation id that verification needs.
            var sent = Post("user-service/authenticate", new JsonObject { ["action"] = "login", ["attributes"] = new JsonObject { ["phoneNumber"] = phone } });
            var full = (string)sent["result"]["phoneNumber"];
            // The code is taken from the server's outbox for the returned number and sent back
            // with the correlation id. The whole answer is returned so callers can read the tokens
            // from its result.
            return Post("user-service/authenticate", new JsonObject
            {
                ["action"] = "verifyOtp",
                ["attributes"] = new JsonObject { ["phoneNumber"] = full, ["correlationId"] = (string)sent["result"]["correlationId"], ["otp"] = fixture.State.LastMessageTo(full).Code }
            });
        }

        /// <summary>The settings a signed-in user's sign-in leaves (see SignedInStartRefreshesTheTokenAndOpensHome).</summary>
        private static void StoreSession(string accessToken, string refreshToken)
        {
            // Clearing both first-run flags and the sign-out flag makes the next start skip
            // onboarding and take the signed-in path with the stored tokens.
            AppSettings.firstTimeFlag = false;
            AppSettings.firstTimePopupFlag = false;
            AppSettings.isSignout = false;
            AppSettings.CurrentAccessToken = accessToken;
            AppSettings.currentRefreshToken = refreshToken;
            AppSettings.CurrentOTPCorrelation = "correlation";
        }

        /// <summary>Posts as the app does and returns the answer, which must be a success.</summary>
        private static JsonNode Post(string route, JsonObject body, string token = null)
        {
            using (var client = new HttpClient())
            {
                // The base address comes from the RENTENOR_API_URL environment variable, the route
                // sits under /api/v1/dev/, and the body is sent as UTF-8 JSON.
                var request = new HttpRequestMessage(HttpMethod.Post, Environment.GetEnvironmentVariable("RENTENOR_API_URL") + "/api/v1/dev/" + route)
                {
                    Content = new StringContent(body.ToJsonString(), Encoding.UTF8, "application/json")
                };
                if (token != null)
                {
                    // Routes that need a signed-in user get the access token as a bearer header.
                    request.Headers.Add("Authorization", "Bearer " + token);
                }
                // The request is sent synchronously, and the body is read whatever the status code
                // is, because success is judged from the isSuccess field.
                var text = client.Send(request).Content.ReadAsStringAsync().GetAwaiter().GetResult();
                var answer = JsonNode.Parse(text);
                // A missing or false isSuccess fails the calling test, and the failure message
                // shows the route and the raw response.
                Assert.True((bool?)answer["isSuccess"] == true, route + ": " + text);
                return answer;
            }
        }

        /// <summary>The entry of the server's app-version setting holding the key (from catalog.json).</summary>
        private JsonObject AndroidVersionSetting(string key)
        {
            lock (fixture.State.Sync)
            {
                // Searches every client setting whose type is AppVesrionInfo, flattens their value
                // lists and returns the first entry holding the key. First throws if no entry
                // holds it.
                return fixture.State.Catalog.ClientSettings.OfType<JsonObject>()
                    .Where(s => (string)s["type"] == "AppVesrionInfo")
                    .SelectMany(s => s["valueList"].AsArray().OfType<JsonObject>())
                    .First(v => v.ContainsKey(key));
            }
        }

        /// <summary>The navigation service's view model to page map.</summary>
        private sealed class MappedPages : NavigationService
        {
            /// <summary>
            /// Exposes the service's _mappings read-only, so the test iterates the same pairs the
            /// service navigates with.
            /// </summary>
            public IReadOnlyDictionary<Type, Type> Mappings => _mappings;
        }
    }
}
