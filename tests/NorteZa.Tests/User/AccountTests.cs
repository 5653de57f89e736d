/*
 * Drives the account screens of the running app: creating an account for a new number, verifying
 * its e-mail by code, prefilling from the shop's customer records, and updating a profile. Shared
 * steps such as StartAtSignIn, AskForCode, EnterCode, Vm, Run, Popup and Alerted come from
 * UserSteps through the static import. Outcomes are checked both on screen and in the server's
 * user records, read under the server's Sync lock. Codes are taken from the server's outbox with
 * LastMessageTo, keyed by the +94 number or by the e-mail address.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.PartialViews.Popups.SignUpPopups;
using NorteZa.PartialViews.Popups.UpdateProfile;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.View;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.Profile.View;
using NorteZa.UserModule.Profile.ViewModel;
using NorteZa.UserModule.SignUp.View;
using NorteZa.UserModule.SignUp.ViewModel;
using Xamarin.Forms.Platform.Host;
using Xunit;
using static NorteZa.Tests.User.UserSteps;

namespace NorteZa.Tests.User
{
    [Collection("app")]
    public class AccountTests
    {
        private readonly AppFixture fixture;

        public AccountTests(AppFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>A new number signed in by code: the progress page opens account creation.</summary>
        private (App App, string Phone) NewCustomerAtCreateAccount()
        {
            // The code is addressed to the number with a +94 prefix, so the outbox is read under
            // that form. A new number then passes through the progress page to account creation.
            var phone = NewPhone();
            var app = StartAtSignIn(fixture);
            var otp = AskForCode(app, phone);
            EnterCode(otp, fixture.State.LastMessageTo("+94" + phone).Code);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ProgressIndicatorPage));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignUpCreateAccountPage));
            return (app, phone);
        }

        private RentenorApi.User UserOf(string phone)
        {
            lock (fixture.State.Sync)
            {
                // Single throws unless exactly one user has the number, so a missing or duplicated
                // user fails the test.
                return fixture.State.Users.Values.Single(u => u.Phone == "+94" + phone);
            }
        }

        [Fact]
        public void CreateAccountWithAVerifiedEmailThenStorePickupAndTheNextStartGoesHome()
        {
            var (app, phone) = NewCustomerAtCreateAccount();
            // The address is built from the phone number so that no other user holds it.
            var email = "c" + phone + "@example.lk";
            var vm = Vm<SignUpCreateAccountViewModel>(app);
            FormsHost.Invoke(() =>
            {
                vm.FirstName = "Sunethra";
                vm.LastName = "Fernando";
                vm.Email = email;
                vm.IsTermsAccepted = true;
            });

            // An unverified address is verified first: a code goes to it and the code page opens.
            Run(vm.CommandSignUpBtnClicked);
            // Signing up with an unverified address opens the e-mail code page instead of creating
            // the account.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignUpEmailOTPView));
            var emailOtp = Vm<SignUpEmailOTPViewModel>(app);
            var first = fixture.State.LastMessageTo(email);
            Assert.NotNull(first);

            // Resend once the countdown has run out: a new code replaces the first.
            FormsHost.Invoke(() => emailOtp.Timer = TimeSpan.FromSeconds(1));
            Assert.True(AppFixture.WaitFor(() => emailOtp.IsClickResend, 5));
            Run(emailOtp.CommandResendOTPBtnClicked);
            // A different outbox message object means a new code was sent. The resend flag must
            // also drop again, because the countdown restarts.
            Assert.True(AppFixture.WaitFor(() => !ReferenceEquals(first, fixture.State.LastMessageTo(email)) && !emailOtp.IsClickResend));
            var code = fixture.State.LastMessageTo(email).Code;
            FormsHost.Invoke(() =>
            {
                emailOtp.otp1 = code.Substring(0, 1);
                emailOtp.otp2 = code.Substring(1, 1);
                emailOtp.otp3 = code.Substring(2, 1);
                // Each box takes one digit of the four-digit code.
                emailOtp.otp4 = code.Substring(3, 1);
            });
            Run(emailOtp.CommandSignInOTPBtnClicked);
            // Verification returns to the account form and marks the e-mail as verified on the
            // same view model that was read earlier.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignUpCreateAccountPage && vm.IsEmailVerified));

            // The second sign-up, now with a verified address, creates the account, shows the
            // thank-you page and moves on to choosing delivery or pickup.
            Run(vm.CommandSignUpBtnClicked);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignUpThankyouPage));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is DeliveryPickupPage));
            // The server's record must show the account created, with the typed name and the
            // verified address.
            var user = UserOf(phone);
            Assert.True(user.AccountCreated);
            Assert.Equal("Sunethra", user.FirstName);
            Assert.Equal(email, user.VerifiedEmail);

            // Store pickup ends the first run: the next start goes through the progress page home.
            Home.HomeSteps.PickUpAtFirstOutlet(app);
            Delivery.DeliverySteps.ThanksThenHome(app);

            // A fresh start with the settings the first run left, given a longer limit for the
            // route home.
            app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ProgressIndicatorPage));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is HomaMaincategoryPage, 30));
        }

        [Fact]
        public void CreateAccountChecksTheFormAndAWrongEmailCode()
        {
            var (app, phone) = NewCustomerAtCreateAccount();
            var vm = Vm<SignUpCreateAccountViewModel>(app);

            // The terms open in a popup at the address the server's client settings give.
            Run(vm.CommandTermsTapped);
            Assert.True(AppFixture.WaitFor(() => Popup<TermsofServiceAndPrivacyPolicy>() != null));
            var terms = FormsHost.Invoke(() => (((Xamarin.Forms.WebView)Popup<TermsofServiceAndPrivacyPolicy>().FindByName("Webview")).Source as Xamarin.Forms.UrlWebViewSource)?.Url);
            // Only the end of the address is checked, because its host comes from the server's
            // client settings.
            Assert.EndsWith("/pages/terms", terms);
            // The popup is cleared so that later popup checks start from an empty stack.
            ClearPopups();

            // Submitting the empty form must set the first name, last name and terms errors
            // together.
            Run(vm.CommandSignUpBtnClicked);
            Assert.True(FormsHost.Invoke(() => vm.IsFirstNameError && vm.IsLastNameError && vm.IsTermsError));
            FormsHost.Invoke(() =>
            {
                vm.FirstName = "Ruwan";
                vm.LastName = "Jayasinghe";
                vm.IsTermsAccepted = true;
                vm.Email = "not-an-address";
            });
            // An address without @ sets the e-mail error, keeps the form open and creates nothing
            // at the server.
            Run(vm.CommandSignUpBtnClicked);
            Assert.True(FormsHost.Invoke(() => vm.IsEmailError));
            Assert.True(AppFixture.CurrentPage(app) is SignUpCreateAccountPage);
            Assert.False(UserOf(phone).AccountCreated);

            var email = "w" + phone + "@example.lk";
            FormsHost.Invoke(() => vm.Email = email);
            Run(vm.CommandVerifyEmailClicked);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignUpEmailOTPView));
            var emailOtp = Vm<SignUpEmailOTPViewModel>(app);
            var code = fixture.State.LastMessageTo(email).Code;
            // Always differs from the real code: 1111, or 2222 when the real code is 1111.
            var wrong = code == "1111" ? "2222" : "1111";
            UserDialogs.ClearLog();
            FormsHost.Invoke(() =>
            {
                emailOtp.otp1 = wrong.Substring(0, 1);
                emailOtp.otp2 = wrong.Substring(1, 1);
                emailOtp.otp3 = wrong.Substring(2, 1);
                emailOtp.otp4 = wrong.Substring(3, 1);
            });
            Run(emailOtp.CommandSignInOTPBtnClicked);
            // A wrong code shows an alert, keeps the code page open and leaves the e-mail
            // unverified at the server.
            Assert.True(Alerted("The code you entered is incorrect."));
            Assert.True(AppFixture.CurrentPage(app) is SignUpEmailOTPView);
            Assert.Null(UserOf(phone).VerifiedEmail);
        }

        [Fact]
        public void ShopCustomerDetailsFillTheCreateAccountForm()
        {
            // The shop's customer records know this number (catalog.json crmCustomers).
            var app = StartAtSignIn(fixture);
            // The number is given in local form, and the outbox key adds +94.
            var otp = AskForCode(app, "770000001");
            EnterCode(otp, fixture.State.LastMessageTo("+94770000001").Code);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignUpCreateAccountPage));
            var vm = Vm<SignUpCreateAccountViewModel>(app);
            // These values come from the shop's record for the number, because nothing was typed
            // into the form.
            Assert.Equal("Nimal", FormsHost.Invoke(() => vm.FirstName));
            Assert.Equal("nimal.perera@example.lk", FormsHost.Invoke(() => vm.Email));
        }

        private ProfileUpdatePageViewModel OpenProfile(App app)
        {
            Navigate<ProfileUpdatePageViewModel>();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is ProfileUpdatePage));
            var vm = Vm<ProfileUpdatePageViewModel>(app);
            // Waits until the first name is filled, because the page loads its fields after it
            // opens.
            Assert.True(AppFixture.WaitFor(() => !string.IsNullOrEmpty(vm.FirstName)));
            return vm;
        }

        [Fact]
        public void ProfileUpdateConfirmedInThePopupIsSavedOnTheServerAndReadBack()
        {
            // SignInToHome returns the app and the server's user record, which later assertions
            // read directly.
            var (app, user) = SignInToHome(fixture);
            var vm = OpenProfile(app);
            Assert.Equal("Kamal", FormsHost.Invoke(() => vm.FirstName));
            var email = "p" + user.Phone.TrimStart('+') + "@example.lk";
            FormsHost.Invoke(() =>
            {
                vm.FirstName = "Nuwan";
                vm.Email = email;
                vm.ContactNumber = "0112345678";
            });
            // Proceed only asks for confirmation; the change is saved once Yes is chosen in the
            // popup.
            Run(vm.ICommandProceed);
            Assert.True(AppFixture.WaitFor(() => Popup<UpdateProfileConfirmPopup>() != null));
            Run(((UpdateProfileConfirmViewModel)Popup<UpdateProfileConfirmPopup>().BindingContext).ICommandRepeatYes);
            // The profile page closes after a successful save.
            Assert.True(AppFixture.WaitFor(() => !(AppFixture.CurrentPage(app) is ProfileUpdatePage)));
            lock (fixture.State.Sync)
            {
                Assert.Equal("Nuwan", user.FirstName);
                Assert.Equal(email, user.Email);
                Assert.Equal("0112345678", user.ContactNumber);
            }

            // Reopening the page must read back the values that were just saved.
            var again = OpenProfile(app);
            Assert.Equal("Nuwan", FormsHost.Invoke(() => again.FirstName));
            Assert.Equal(email, FormsHost.Invoke(() => again.Email));
        }

        [Fact]
        public void ProfileUpdateRefusesBadFieldsACancelAndAnEmailInUse()
        {
            var (app, user) = SignInToHome(fixture);
            // A second customer whose e-mail is set directly in the server's records, under its
            // lock, to serve as an address already in use.
            var other = ReturningCustomer(fixture, NewPhone());
            lock (fixture.State.Sync)
            {
                other.Email = "taken" + other.Phone.TrimStart('+') + "@example.lk";
            }
            var vm = OpenProfile(app);

            FormsHost.Invoke(() =>
            {
                // A blank first name, an address without a domain and a two-digit number each set
                // their own error, and no confirmation popup opens.
                vm.FirstName = " ";
                vm.Email = "bad@";
                vm.ContactNumber = "12";
            });
            Run(vm.ICommandProceed);
            Assert.True(FormsHost.Invoke(() => vm.IsFirstNameError && vm.IsEmailError && vm.IsContactNoError));
            Assert.Null(Popup<UpdateProfileConfirmPopup>());

            FormsHost.Invoke(() =>
            {
                vm.FirstName = "Changed";
                // Empty e-mail and contact fields pass the checks, so the confirmation opens. No
                // closes it and the server keeps the old name.
                vm.Email = "";
                vm.ContactNumber = "";
            });
            Run(vm.ICommandProceed);
            Assert.True(AppFixture.WaitFor(() => Popup<UpdateProfileConfirmPopup>() != null));
            Run(((UpdateProfileConfirmViewModel)Popup<UpdateProfileConfirmPopup>().BindingContext).ICommandRepeatNo);
            Assert.True(AppFixture.WaitFor(() => Popup<UpdateProfileConfirmPopup>() == null));
            Assert.Equal("Kamal", user.FirstName);

            UserDialogs.ClearLog();
            // The other customer's address passes the form checks. The server refuses it after
            // Yes, so the page stays open and the name is unchanged.
            FormsHost.Invoke(() => vm.Email = other.Email);
            Run(vm.ICommandProceed);
            Assert.True(AppFixture.WaitFor(() => Popup<UpdateProfileConfirmPopup>() != null));
            Run(((UpdateProfileConfirmViewModel)Popup<UpdateProfileConfirmPopup>().BindingContext).ICommandRepeatYes);
            Assert.True(Alerted("This e-mail address is already in use."));
            Assert.True(AppFixture.CurrentPage(app) is ProfileUpdatePage);
            Assert.Equal("Kamal", user.FirstName);
        }
    }
}
