/*
 * Shared steps for tests that need a signed-in customer. SignedIn creates an existing account in
 * the fake server state, renews settings, clears popups and starts the app. It then signs in as a
 * user would, through the phone page, the confirmation popup and the code page, using the code the
 * server recorded. Navigate, Page and Run marshal navigation and commands onto the Forms main
 * thread, and Alerted polls the UserDialogs log. Tests import these with using static and call
 * SignedIn first, because the other helpers act on the app it starts.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Onboarding.View;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.Services.NavigationServices;
using NorteZa.UserModule.OTP.View;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Services;
using RentenorApi;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;
using AppSettings = NorteZa.Helpers.Settings.Settings;

namespace NorteZa.Tests.Loyalty
{
    /// <summary>Steps the loyalty and availability tests share: a first run signed in by phone and code.</summary>
    public static class SignInSteps
    {
        private static readonly Random Numbers = new Random();

        /// <summary>
        /// A customer whose account already exists at the server, signed in the way the app does:
        /// phone number, confirmation popup, the code the server sent, then the code screen.
        /// </summary>
        public static (App App, RentenorApi.User User) SignedIn(AppFixture fixture)
        {
            // Next excludes its upper bound, so digits is "77" plus seven digits, for example
            // "771234567", and the stored phone is "+94771234567". The random part gives each test
            // its own customer.
            var digits = "77" + Numbers.Next(1000000, 9999999);
            RentenorApi.User user;
            // Server state is changed only under its Sync lock, as the tests do elsewhere.
            lock (fixture.State.Sync)
            {
                user = fixture.State.NewUser("+94" + digits, digits, "1", false, null);
                user.AccountCreated = true;
                user.FirstName = "Nimal";
                user.LastName = "Perera";
            }
            // Settings are renewed and the global popup stack is emptied before Start, so the new
            // app does not begin with what an earlier test left.
            fixture.FreshSettings();
            PopAllPopups();
            var app = fixture.Start();
            // The app starts on onboarding, and the test jumps straight to the phone sign-in page.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            Navigate(n => n.NavigateToAsync<SignInPhonenumViewModel>());
            // The test waits until the phone page has a country code. On failure the message shows
            // the page type, the code and every logged dialog message.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage p && !string.IsNullOrEmpty(((SignInPhonenumViewModel)p.BindingContext).CountryCode), 10),
                FormsHost.Invoke(() => AppFixture.CurrentPage(app)?.GetType().Name + " " + (AppFixture.CurrentPage(app)?.BindingContext as SignInPhonenumViewModel)?.CountryCode + " " + string.Join("|", UserDialogs.Log.Select(d => d.Message))));
            FormsHost.Invoke(() =>
            {
                var vm = (SignInPhonenumViewModel)AppFixture.CurrentPage(app).BindingContext;
                // Only the local digits are entered; the page supplies the country code.
                vm.MobileNoEntryValues = digits;
                vm.CommandSignInBtnClicked.Execute(null);
            });
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PhoneNumberConfirmationPopup));
            FormsHost.Invoke(() =>
            {
                // The popup's yes command is read by reflection, by property name, from its
                // binding context. If the name changes, GetProperty returns null and the call
                // throws.
                var popup = PopupNavigation.Instance.PopupStack.Last().BindingContext;
                ((ICommand)popup.GetType().GetProperty("ICommandRepeatYes").GetValue(popup)).Execute(null);
            });
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage));
            // This is the code the fake server recorded as the last message to these digits. Each
            // of its first four characters fills one box, so a shorter code throws.
            var code = fixture.State.LastMessageTo(digits).Code;
            FormsHost.Invoke(() =>
            {
                var vm = (SignInOTPpageViewModel)AppFixture.CurrentPage(app).BindingContext;
                vm.otp1 = code[0].ToString();
                vm.otp2 = code[1].ToString();
                vm.otp3 = code[2].ToString();
                vm.otp4 = code[3].ToString();
                vm.CommandSignInOTPBtnClicked.Execute(null);
            });
            // Sign-in is finished once an access token is saved and the code page has been left.
            Assert.True(AppFixture.WaitFor(() => !string.IsNullOrEmpty(AppSettings.CurrentAccessToken) && !(AppFixture.CurrentPage(app) is SignInOTPpage)));
            // The profile load that follows sign-in for a returning customer keeps these.
            AppSettings.PhoneNumber = digits;
            AppSettings.UsersFullName = user.FirstName + " " + user.LastName;
            // The log is cleared so that Alerted in the tests sees only dialogs raised after
            // sign-in.
            UserDialogs.ClearLog();
            return (app, user);
        }

        /// <summary>Runs a navigation on the main thread as the app's commands do.</summary>
        public static void Navigate(Func<INavigationService, System.Threading.Tasks.Task> step)
        {
            // The returned task is not awaited; callers wait for the result with Page or WaitFor.
            FormsHost.Invoke(() => { step(Locator.Instance.Resolve<INavigationService>()); });
        }

        /// <summary>The view model of the page on top, once it is a TPage.</summary>
        public static TVm Page<TPage, TVm>(App app) where TPage : Page
        {
            // Fails naming the expected and the actual page type. The cast then throws if the
            // binding context is not a TVm; TVm object skips the check.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is TPage), "expected page " + typeof(TPage).Name + " but was " + FormsHost.Invoke(() => AppFixture.CurrentPage(app)?.GetType().Name));
            return FormsHost.Invoke(() => (TVm)AppFixture.CurrentPage(app).BindingContext);
        }

        public static void Run(ICommand command, object parameter = null)
        {
            // Runs Execute on the main thread. Asynchronous command bodies may still be running
            // when this returns, so callers follow it with WaitFor.
            FormsHost.Invoke(() => command.Execute(parameter));
        }

        public static bool Alerted(string text)
        {
            // Returns false rather than failing once WaitFor gives up, so callers wrap it in
            // Assert.True. Null messages count as empty text.
            return AppFixture.WaitFor(() => UserDialogs.Log.Any(d => (d.Message ?? string.Empty).Contains(text)), 10);
        }

        public static void PopAllPopups()
        {
            // The pop runs without animation and is not awaited; callers that need an empty stack
            // wait for it.
            FormsHost.Invoke(() => { PopupNavigation.Instance.PopAllAsync(false); });
        }
    }
}
