using System;
using System.Linq;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Onboarding.View;
using NorteZa.Services.NavigationServices;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Delivery
{
    /// <summary>Steps the delivery and checkout tests share: start, guest sign-in, commands, waits.</summary>
    public static class DeliverySteps
    {
        /// <summary>
        /// First run, then the sign-in page's guest button, as the app does; the guest of this
        /// device starts without a saved delivery choice, so the app shows the delivery/pickup page.
        /// </summary>
        public static App StartAsGuest(AppFixture fixture)
        {
            lock (fixture.State.Sync)
            {
                foreach (var guest in fixture.State.Users.Values.Where(u => u.IsGuest))
                {
                    guest.DefaultOrderTypeId = null;
                    guest.DefaultObjectId = null;
                }
            }
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            Navigate(nav => nav.NavigateToAsync<SignInPhonenumViewModel>());
            var signIn = WaitForPage<SignInPhonenumPage>(app);
            Run(signIn, ((SignInPhonenumViewModel)Vm(signIn)).CommandSignInGuestBtnClicked);
            WaitForPage<DeliveryPickupPage>(app);
            return app;
        }

        /// <summary>The server's user for the app's current access token.</summary>
        public static RentenorApi.User CurrentUser(AppFixture fixture)
        {
            lock (fixture.State.Sync)
            {
                var session = fixture.State.Resolve(NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
                return session == null ? null : fixture.State.Users[session.UserId];
            }
        }

        /// <summary>
        /// The start-shopping thank-you page, which moves on to home by itself; waiting for home
        /// also keeps its delayed move from reaching the next test's app.
        /// </summary>
        public static void ThanksThenHome(App app)
        {
            WaitForPage<ThankyouStratShopingPage>(app);
            WaitForPage<NorteZa.HomeModule.HomePage.View.HomaMaincategoryPage>(app, 30);
        }

        public static void Navigate(Func<INavigationService, System.Threading.Tasks.Task> go)
        {
            FormsHost.Invoke(() => { _ = go(Locator.Instance.Resolve<INavigationService>()); });
        }

        public static T WaitForPage<T>(App app, int seconds = 20) where T : Page
        {
            Page page = null;
            var ok = AppFixture.WaitFor(() => (page = AppFixture.CurrentPage(app)) is T, seconds);
            Assert.True(ok, $"expected {typeof(T).Name}, shown: {page?.GetType().Name}");
            return (T)page;
        }

        public static object Vm(Page page)
        {
            return FormsHost.Invoke(() => page.BindingContext);
        }

        public static void Run(Page page, ICommand command)
        {
            FormsHost.Invoke(() => command.Execute(null));
        }

        public static void Run(ICommand command)
        {
            FormsHost.Invoke(() => command.Execute(null));
        }

        public static void Set(Action action)
        {
            FormsHost.Invoke(action);
        }
    }
}
