/*
 * Gives the user-module tests one way to touch the app: view model properties and commands are
 * reached on the Forms thread through FormsHost, popups are read from the Rg.Plugins popup stack,
 * and members of internal classes are read by reflection. The flow helpers build on each other:
 * StartAtSignIn resets settings and skips onboarding, AskForCode enters and confirms a number to
 * reach the code page, and EnterCode types a code. SignInToHome chains these after
 * ReturningCustomer has registered the number on the server.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.Onboarding.View;
using NorteZa.Onboarding.ViewModel;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.Services.NavigationServices;
using NorteZa.UserModule.OTP.View;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.User
{
    /// <summary>Steps the user-module tests share: start, reach sign-in, ask for and enter a code.</summary>
    internal static class UserSteps
    {
        /// <summary>
        /// A random start in 1000000..7999999 lets separate runs use different numbers;
        /// Interlocked.Increment gives each call its own value even from parallel threads.
        /// </summary>
        private static int phoneSeed = new Random().Next(1000000, 8000000);

        /// <summary>A Sri Lankan mobile number (9 digits) no other test has used.</summary>
        public static string NewPhone() => "77" + System.Threading.Interlocked.Increment(ref phoneSeed).ToString("D7");

        /// <summary>
        /// Reads the current page's BindingContext on the Forms thread; `as` gives null if it is
        /// not a T.
        /// </summary>
        public static T Vm<T>(App app) where T : class => FormsHost.Invoke(() => AppFixture.CurrentPage(app).BindingContext as T);

        /// <summary>
        /// Returns as soon as Execute returns, so work a command starts in the background is waited
        /// for by the caller with AppFixture.WaitFor.
        /// </summary>
        public static void Run(ICommand command, object parameter = null) => FormsHost.Invoke(() => command.Execute(parameter));

        public static void Navigate<TViewModel>(object parameter = null) where TViewModel : Helpers.DIBaseViewModel.BaseAbstractViewModel
        {
            // The navigation runs on the main thread; Wait returns after at most 20 seconds,
            // whether or not it finished.
            FormsHost.RunOnMainThread(() => Locator.Instance.Resolve<INavigationService>().NavigateToAsync<TViewModel>(parameter)).Wait(TimeSpan.FromSeconds(20));
        }

        /// <summary>
        /// LastOrDefault gives the topmost popup of type T, or null if none is open.
        /// </summary>
        public static T Popup<T>() where T : PopupPage => PopupNavigation.Instance.PopupStack.OfType<T>().LastOrDefault();

        /// <summary>
        /// Pops every popup without animation and waits up to 5 seconds.
        /// </summary>
        public static void ClearPopups() => FormsHost.RunOnMainThread(() => PopupNavigation.Instance.PopAllAsync(false)).Wait(TimeSpan.FromSeconds(5));

        /// <summary>A public property of a view model whose class the app keeps internal.</summary>
        public static T Member<T>(object target, string name) => (T)target.GetType().GetProperty(name).GetValue(target);

        /// <summary>
        /// Polls the dialog log for an alert whose message matches exactly, for up to the given
        /// seconds (10 by default).
        /// </summary>
        public static bool Alerted(string message, int seconds = 10)
        {
            return AppFixture.WaitFor(() => UserDialogs.Log.Any(d => d.Kind == "alert" && d.Message == message), seconds);
        }

        /// <summary>A returning customer (account made) with a pickup store as the default order type.</summary>
        public static RentenorApi.User ReturningCustomer(AppFixture fixture, string phone)
        {
            lock (fixture.State.Sync)
            {
                // Made under the Sync lock with "+94" before the number, the same full number the
                // app sends to.
                var user = fixture.State.NewUser("+94" + phone, phone, "1", false, null);
                user.AccountCreated = true;
                user.FirstName = "Kamal";
                user.LastName = "Silva";
                // Order type "2" and object "O2" are what SignInTests later sees as "Pickup" and
                // outlet "O2" in Settings.
                user.DefaultOrderTypeId = "2";
                user.DefaultObjectId = "O2";
                return user;
            }
        }

        /// <summary>From a first run, signs a returning customer in by phone and code and waits for home.</summary>
        public static (App App, RentenorApi.User User) SignInToHome(AppFixture fixture)
        {
            var phone = NewPhone();
            var user = ReturningCustomer(fixture, phone);
            var app = StartAtSignIn(fixture);
            var otp = AskForCode(app, phone);
            // The code is read from the last message the server sent to this number.
            EnterCode(otp, fixture.State.LastMessageTo("+94" + phone).Code);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is NorteZa.HomeModule.HomePage.View.HomaMaincategoryPage));
            return (app, user);
        }

        /// <summary>A first run, skipped to the phone-number page with the server's country codes loaded.</summary>
        public static App StartAtSignIn(AppFixture fixture)
        {
            // Fresh settings make this a first run, and clearing popups stops an old popup from
            // being found by Popup<T>.
            fixture.FreshSettings();
            ClearPopups();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            // Skip goes straight from onboarding to sign-in.
            Run(Vm<OnBoardingViewModel>(app).ICommandSkipButtonTapped);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
            // The country code arrives from the server after the page shows, so it is waited for
            // before the number is entered.
            Assert.True(AppFixture.WaitFor(() => Vm<SignInPhonenumViewModel>(app).CountryCode == "+94"));
            return app;
        }

        /// <summary>Enters the number, confirms it in the popup and waits for the code page.</summary>
        public static SignInOTPpageViewModel AskForCode(App app, string phone)
        {
            var vm = Vm<SignInPhonenumViewModel>(app);
            FormsHost.Invoke(() => vm.MobileNoEntryValues = phone);
            Run(vm.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => Popup<PhoneNumberConfirmationPopup>() != null));
            var popup = Popup<PhoneNumberConfirmationPopup>();
            // The popup shows the number with its country code, e.g. "(+94) 771234567".
            Assert.Equal("(+94) " + phone, FormsHost.Invoke(() => Member<string>(popup.BindingContext, "PhoneNumber")));
            Run(Member<ICommand>(popup.BindingContext, "ICommandRepeatYes"));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage));
            return Vm<SignInOTPpageViewModel>(app);
        }

        public static void EnterCode(SignInOTPpageViewModel vm, string code)
        {
            FormsHost.Invoke(() =>
            {
                // Fills the first three boxes with one character each and the fourth with the
                // rest: "1234" gives "1", "2", "3", "4", "12" fills only the first two, and ""
                // leaves all four null.
                vm.otp1 = code.Length > 0 ? code.Substring(0, 1) : null;
                vm.otp2 = code.Length > 1 ? code.Substring(1, 1) : null;
                vm.otp3 = code.Length > 2 ? code.Substring(2, 1) : null;
                vm.otp4 = code.Length > 3 ? code.Substring(3) : null;
            });
            Run(vm.CommandSignInOTPBtnClicked);
        }
    }
}
