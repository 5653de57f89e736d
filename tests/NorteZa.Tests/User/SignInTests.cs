/*
 * Covers the way from onboarding to home: stepping through onboarding, phone number checks per
 * country, the confirmation popup, empty and wrong codes, resending after the countdown, and guest
 * sign-in. The UserSteps helpers supply the start, the code request and the code entry. Codes are
 * read from fixture.State.LastMessageTo for the number with its country prefix, so the tests type
 * the code the server sent.
 */
using System;
using System.Linq;
using Acr.UserDialogs;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Onboarding.View;
using NorteZa.Onboarding.ViewModel;
using NorteZa.PartialViews.Popups.CountryPickupPopups;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.View;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.OTP.View;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills;
using RentenorApi;
using Settings = NorteZa.Helpers.Settings.Settings;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.User.UserSteps;

namespace NorteZa.Tests.User
{
    /// <summary>
    /// Shares the "app" collection so these tests never run in parallel with the other classes that
    /// drive the same app host.
    /// </summary>
    [Collection("app")]
    public class SignInTests
    {
        private readonly AppFixture fixture;

        public SignInTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void OnboardingNextStepsThroughThePagesThenOpensSignIn()
        {
            // Fresh settings make this start a first run, which opens onboarding.
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            var vm = Vm<OnBoardingViewModel>(app);
            // Two taps move from position 0 to 2, the last onboarding page.
            Run(vm.ICommandNextButtonTapped);
            Run(vm.ICommandNextButtonTapped);
            Assert.Equal(2, FormsHost.Invoke(() => vm.CurrentPosition));
            // On the last page the button reads "GET STARTED" and skip is hidden.
            Assert.Equal("GET STARTED", FormsHost.Invoke(() => vm.NextButtonText));
            Assert.False(FormsHost.Invoke(() => vm.IsSkipButtonVisible));
            // A third tap leaves onboarding for sign-in.
            Run(vm.ICommandNextButtonTapped);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage));
        }

        [Fact]
        public void SignInWithPhoneNumberRegistersTheDeviceAndGoesHomeThroughTheProgressPage()
        {
            var phone = NewPhone();
            // The number is registered on the server before the app starts, as a returning
            // customer.
            var user = ReturningCustomer(fixture, phone);
            var app = StartAtSignIn(fixture);

            var otp = AskForCode(app, phone);
            // The code is read from the message the server sent to the full number with its "+94"
            // prefix.
            var code = fixture.State.LastMessageTo("+94" + phone).Code;
            EnterCode(otp, code);

            // The progress page must show between the code page and home.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ProgressIndicatorPage));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage));
            lock (fixture.State.Sync)
            {
                // The sign-in registered an active device for this user.
                Assert.Contains(fixture.State.Devices.Values, d => J.Str(d, "userId") == user.Id && J.Bool(d, "isActive"));
                Assert.Equal(user.Id, fixture.State.Resolve(Settings.CurrentAccessToken)?.UserId);
            }
            // ReturningCustomer set order type "2" and default object "O2"; after sign-in these
            // show up as "Pickup" and outlet "O2".
            Assert.Equal("Pickup", Settings.deliveryOptionFlag);
            Assert.Equal("O2", Settings.outletIdFlag);
            // The progress page stored the server's client settings and the profile's name.
            Assert.True(AppFixture.WaitFor(() => (Settings.UserGuideURL ?? "").EndsWith("/pages/user-guide") && Settings.UsersFullName == "Kamal Silva"));
        }

        [Fact]
        public void ChosenCountrySetsTheCodeAndTheNumberLengthSent()
        {
            var app = StartAtSignIn(fixture);
            var vm = Vm<SignInPhonenumViewModel>(app);
            Run(vm.CommandSelectCountryTapped);
            Assert.True(AppFixture.WaitFor(() => Popup<CountrySelect>() != null));
            var picker = Popup<CountrySelect>();
            // The picker lists exactly these three codes, in this order.
            Assert.Equal(new[] { "+94", "+91", "+44" }, picker.Countries.Select(c => c.CountryCode));
            // The country is chosen by calling the picker directly, then the popup is closed.
            FormsHost.Invoke(() => picker.SelectCountry(picker.Countries.Single(c => c.CountryCode == "+91")));
            ClearPopups();
            Assert.Equal("+91", FormsHost.Invoke(() => vm.CountryCode));

            // Nine digits passed for Sri Lanka; India wants ten.
            FormsHost.Invoke(() => vm.MobileNoEntryValues = "771234567");
            // Sign-in is refused for this number under +91, before any popup opens.
            Run(vm.CommandSignInBtnClicked);
            Assert.True(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));
            Assert.Null(Popup<PhoneNumberConfirmationPopup>());

            // "9" before a nine-digit NewPhone gives ten digits, e.g. "9" + "771234567" =
            // "9771234567".
            var phone = "9" + NewPhone();
            FormsHost.Invoke(() => vm.MobileNoEntryValues = phone);
            Run(vm.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => Popup<PhoneNumberConfirmationPopup>() != null));
            Run(Member<System.Windows.Input.ICommand>(Popup<PhoneNumberConfirmationPopup>().BindingContext, "ICommandRepeatYes"));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage));
            // The code went to the number with "+91", not "+94".
            Assert.NotNull(fixture.State.LastMessageTo("+91" + phone));
        }

        [Fact]
        public void EmptyOrShortNumberShowsTheMessageAndNoCodeIsSent()
        {
            var app = StartAtSignIn(fixture);
            var vm = Vm<SignInPhonenumViewModel>(app);
            // Both an empty number and the seven-digit "0771234" must show the message without
            // opening the confirmation popup.
            foreach (var number in new[] { "", "0771234" })
            {
                FormsHost.Invoke(() => vm.MobileNoEntryValues = number);
                Run(vm.CommandSignInBtnClicked);
                Assert.True(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));
                Assert.Null(Popup<PhoneNumberConfirmationPopup>());
            }
            // Editing the number hides the message; a leading zero and separators are dropped.
            FormsHost.Invoke(() => vm.MobileNoEntryValues = "077-123 4567");
            Assert.False(FormsHost.Invoke(() => vm.IsmobileNoEntryErrorMessageVisible));
            Assert.Equal("771234567", FormsHost.Invoke(() => vm.MobileNoEntryValues));
        }

        [Fact]
        public void EditingTheNumberInTheConfirmationPopupSendsNoCode()
        {
            var app = StartAtSignIn(fixture);
            var vm = Vm<SignInPhonenumViewModel>(app);
            var phone = NewPhone();
            FormsHost.Invoke(() => vm.MobileNoEntryValues = phone);
            Run(vm.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => Popup<PhoneNumberConfirmationPopup>() != null));
            // ICommandRepeatNo is the popup's answer for editing the number.
            Run(Member<System.Windows.Input.ICommand>(Popup<PhoneNumberConfirmationPopup>().BindingContext, "ICommandRepeatNo"));
            // The popup closes and IsClick is reset, leaving the page ready for another try.
            Assert.True(AppFixture.WaitFor(() => Popup<PhoneNumberConfirmationPopup>() == null && !vm.IsClick));
            Assert.True(AppFixture.CurrentPage(app) is SignInPhonenumPage);
            // Null here means no message at all was sent to the number.
            Assert.Null(fixture.State.LastMessageTo("+94" + phone));
        }

        [Fact]
        public void WrongCodeShowsTheServersErrorAndEmptyCodeShowsItsMessage()
        {
            var phone = NewPhone();
            var app = StartAtSignIn(fixture);
            var otp = AskForCode(app, phone);
            var code = fixture.State.LastMessageTo("+94" + phone).Code;
            // Clearing the log makes each Alerted check match only alerts raised in this test.
            UserDialogs.ClearLog();

            EnterCode(otp, "");
            // An empty code is refused in the app with the EMPTY_OTP_MESSAGE alert.
            Assert.True(Alerted(Constants.EMPTY_OTP_MESSAGE));
            // Picks a code that cannot match: "4321" when the real code is "1234", otherwise
            // "1234".
            EnterCode(otp, code == "1234" ? "4321" : "1234");
            // The wrong code reaches the server, and its error text is what the alert shows.
            Assert.True(Alerted("The code you entered is incorrect."));
            Assert.True(AppFixture.CurrentPage(app) is SignInOTPpage);
            // A refused code stores no token and stays on the code page.
            Assert.True(string.IsNullOrEmpty(Settings.CurrentAccessToken));
        }

        [Fact]
        public void ResendAfterTheCountdownSendsANewCodeThatReplacesTheOld()
        {
            var phone = NewPhone();
            // A returning customer is needed so the resent code leads to home.
            ReturningCustomer(fixture, phone);
            var app = StartAtSignIn(fixture);
            var otp = AskForCode(app, phone);
            var first = fixture.State.LastMessageTo("+94" + phone);

            // Resend does nothing while the countdown runs.
            Run(otp.CommandResendOTPBtnClicked);
            // Assert.Same compares references, so any new message object, even one with the same
            // code, would fail it.
            Assert.Same(first, fixture.State.LastMessageTo("+94" + phone));

            // Shortening the timer to one second ends the countdown quickly.
            FormsHost.Invoke(() => otp.Timer = TimeSpan.FromSeconds(1));
            // Once the countdown ends, resend is enabled and the back button shows; waits up to 5
            // seconds.
            Assert.True(AppFixture.WaitFor(() => otp.IsClickResend && otp.VisibleBackButton, 5));
            Run(otp.CommandResendOTPBtnClicked);
            // A new message object for the number shows that a second code was sent.
            Assert.True(AppFixture.WaitFor(() => !ReferenceEquals(first, fixture.State.LastMessageTo("+94" + phone))));
            // IsClickResend goes false again after the resend, as the countdown restarts.
            Assert.True(AppFixture.WaitFor(() => !otp.IsClickResend));
            var second = fixture.State.LastMessageTo("+94" + phone);

            // The newest code is the one used, so it is the one the server accepts.
            EnterCode(otp, second.Code);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage));
        }

        [Fact]
        public void GuestSignInOpensDeliveryOrPickupSetupWithAGuestSession()
        {
            var app = StartAtSignIn(fixture);
            Run(Vm<SignInPhonenumViewModel>(app).CommandSignInGuestBtnClicked);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is DeliveryPickupPage));
            lock (fixture.State.Sync)
            {
                // The stored token resolves to a session whose user is flagged as a guest on the
                // server.
                var session = fixture.State.Resolve(Settings.CurrentAccessToken);
                Assert.NotNull(session);
                Assert.True(fixture.State.Users[session.UserId].IsGuest);
            }
            // The app's own auth service also reports a guest session.
            Assert.True(NorteZa.Utills.DependencyInjection.Locator.Instance.Resolve<NorteZa.Services.AuthService.IAuthService>().IsGuest());
        }
    }
}
