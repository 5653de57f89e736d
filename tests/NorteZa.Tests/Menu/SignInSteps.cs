/*
 * Test steps that take the app from a first start to a signed-in or guest session, and that open a
 * page through the app's own navigation service. StartSignedIn prepares the customer in the server
 * state, resets settings and starts the app. It then walks through onboarding, phone entry, the
 * confirmation popup and the OTP, and waits for each page before touching it. View model access
 * and commands go through FormsHost.Invoke so they run on the UI thread. The server state is
 * touched only under fixture.State.Sync.
 */
using System;
using System.Linq;
using System.Windows.Input;
using NorteZa.Onboarding.View;
using NorteZa.Onboarding.ViewModel;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.UserModule.OTP.View;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Menu
{
    /// <summary>
    /// Signs a returning customer in the way the app does from its first start: onboarding skip,
    /// phone number, confirmation popup, the OTP the server "sent", and waits until the OTP page is left.
    /// </summary>
    public static class SignInSteps
    {
        /// <summary>
        /// Runs the command on the UI thread with a null parameter. Async work that the command
        /// starts may still be running when this returns, so callers wait for its effect.
        /// </summary>
        public static void Run(ICommand command)
        {
            FormsHost.Invoke(() => command.Execute(null));
        }

        /// <summary>Adds a customer with an account to the server (a returning customer) and signs in as them.</summary>
        public static App StartSignedIn(AppFixture fixture, string digits, string firstName = "Kamala", string lastName = "Silva", string email = "kamala@example.lk")
        {
            var phone = "+94" + digits;
            lock (fixture.State.Sync)
            {
                // A user who already has this phone is reused, so a second call with the same
                // digits updates that user instead of adding another. AccountCreated makes them a
                // returning customer.
                var user = fixture.State.UserByPhone(phone) ?? fixture.State.NewUser(phone, digits, "1", false, "test-device");
                user.AccountCreated = true;
                user.FirstName = firstName;
                user.LastName = lastName;
                user.Email = email;
            }
            // Settings are reset before the start so the app begins at onboarding with no stored
            // token.
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage), "onboarding");
            var onboarding = FormsHost.Invoke(() => (OnBoardingViewModel)AppFixture.CurrentPage(app).BindingContext);
            Run(onboarding.ICommandSkipButtonTapped);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage), "sign-in page");

            var signIn = FormsHost.Invoke(() => (SignInPhonenumViewModel)AppFixture.CurrentPage(app).BindingContext);
            // The phone page loads its country codes asynchronously, so the number is entered only
            // after they have arrived.
            Assert.True(AppFixture.WaitFor(() => !string.IsNullOrEmpty(signIn.CountryCode)), "country codes");
            FormsHost.Invoke(() => signIn.MobileNoEntryValues = digits);
            Run(signIn.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PhoneNumberConfirmationPopup), "confirm popup");
            FormsHost.Invoke(() =>
            {
                var popup = PopupNavigation.Instance.PopupStack.Last();
                // The confirm command is found by its property name through reflection. If the
                // property is renamed, GetProperty returns null and this line throws.
                var yes = (ICommand)popup.BindingContext.GetType().GetProperty("ICommandRepeatYes").GetValue(popup.BindingContext);
                yes.Execute(null);
            });
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage), "otp page");

            string code;
            lock (fixture.State.Sync)
            {
                // Uses the code that the server state recorded as sent to this phone.
                code = fixture.State.LastMessageTo(phone).Code;
            }
            var otp = FormsHost.Invoke(() => (SignInOTPpageViewModel)AppFixture.CurrentPage(app).BindingContext);
            FormsHost.Invoke(() =>
            {
                // Each of the four OTP boxes takes one character, so the code needs at least four
                // characters or Substring throws.
                otp.otp1 = code.Substring(0, 1);
                otp.otp2 = code.Substring(1, 1);
                otp.otp3 = code.Substring(2, 1);
                otp.otp4 = code.Substring(3, 1);
            });
            Run(otp.CommandSignInOTPBtnClicked);
            // Leaving the OTP page is not enough on its own: the stored access token shows that
            // sign-in finished.
            Assert.True(AppFixture.WaitFor(() => !(AppFixture.CurrentPage(app) is SignInOTPpage)
                && !string.IsNullOrEmpty(NorteZa.Helpers.Settings.Settings.CurrentAccessToken)), "signed in");
            return app;
        }

        /// <summary>From a first start, skips onboarding and continues as a guest on the sign-in page.</summary>
        public static App StartAsGuest(AppFixture fixture)
        {
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage), "onboarding");
            var onboarding = FormsHost.Invoke(() => (OnBoardingViewModel)AppFixture.CurrentPage(app).BindingContext);
            Run(onboarding.ICommandSkipButtonTapped);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage), "sign-in page");
            var signIn = FormsHost.Invoke(() => (SignInPhonenumViewModel)AppFixture.CurrentPage(app).BindingContext);
            // Guest sign-in also stores an access token, and the wait below checks for it.
            Run(signIn.CommandSignInGuestBtnClicked);
            Assert.True(AppFixture.WaitFor(() => !(AppFixture.CurrentPage(app) is SignInPhonenumPage)
                && !string.IsNullOrEmpty(NorteZa.Helpers.Settings.Settings.CurrentAccessToken)), "guest signed in");
            return app;
        }

        /// <summary>Opens the page of a view model the way the app's commands do and waits for it.</summary>
        public static TPage Open<TViewModel, TPage>(App app, object parameter = null)
            where TViewModel : NorteZa.Helpers.DIBaseViewModel.BaseViewModel
            where TPage : Page
        {
            FormsHost.Invoke(() =>
            {
                // This is the navigation service the app's commands use, resolved from the app's
                // Locator.
                var navigation = NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.NavigationServices.INavigationService>();
                // A null parameter selects the parameterless overload instead of passing null to
                // the other one.
                if (parameter == null)
                {
                    // The returned task is not awaited; the wait below polls until a page of type
                    // TPage is on top.
                    navigation.NavigateToAsync<TViewModel>();
                }
                else
                {
                    navigation.NavigateToAsync<TViewModel>(parameter);
                }
            });
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is TPage), typeof(TPage).Name);
            return (TPage)AppFixture.CurrentPage(app);
        }
    }
}
