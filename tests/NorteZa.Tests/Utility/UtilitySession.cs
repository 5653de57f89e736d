using Acr.UserDialogs;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Onboarding.View;
using NorteZa.Onboarding.ViewModel;
using NorteZa.PartialViews.Popups.SignInPopups;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NavigationServices;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UserModule.OTP.View;
using NorteZa.UserModule.OTP.ViewModel;
using NorteZa.UserModule.SignIn.View;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Utility
{
    /// <summary>
    /// Helpers for the utility tests: a first run signed in by phone and code as the app does
    /// (onboarding skip, phone page, confirmation popup, OTP page), opening pages through the app's
    /// NavigationService and running view model commands on the main thread.
    /// </summary>
    public static class UtilitySession
    {
        private static int counter;

        /// <summary>Starts a first run and signs a new phone number in; returns the app and the phone digits.</summary>
        public static (App App, string Phone) SignIn(AppFixture fixture)
        {
            // Popups left by an earlier test's app would sit above this run's pages.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage));
            Run(((OnBoardingViewModel)AppFixture.CurrentPage(app).BindingContext).ICommandSkipButtonTapped);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage page
                && !string.IsNullOrEmpty(((SignInPhonenumViewModel)page.BindingContext).CountryCode), 10),
                "phone page: " + FormsHost.Invoke(() => AppFixture.CurrentPage(app)?.GetType().Name + " " + (AppFixture.CurrentPage(app).BindingContext as SignInPhonenumViewModel)?.CountryCode));
            var phone = "77" + (DateTime.UtcNow.Ticks % 100000 * 100 + Interlocked.Increment(ref counter) % 100).ToString("0000000");
            var signIn = (SignInPhonenumViewModel)AppFixture.CurrentPage(app).BindingContext;
            FormsHost.Invoke(() => signIn.MobileNoEntryValues = phone);
            Run(signIn.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PhoneNumberConfirmationPopup));
            // The popup's view model is internal: its Yes command is read by name.
            var confirm = FormsHost.Invoke(() => PopupNavigation.Instance.PopupStack.Last().BindingContext);
            Run((ICommand)confirm.GetType().GetProperty("ICommandRepeatYes").GetValue(confirm));
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage),
                "OTP page: " + FormsHost.Invoke(() => AppFixture.CurrentPage(app)?.GetType().Name + " " + string.Join("|", UserDialogs.Log.Select(d => d.Message))));
            var code = fixture.State.LastMessageTo("+94" + phone).Code;
            var otp = (SignInOTPpageViewModel)AppFixture.CurrentPage(app).BindingContext;
            FormsHost.Invoke(() =>
            {
                otp.otp1 = code[0].ToString();
                otp.otp2 = code[1].ToString();
                otp.otp3 = code[2].ToString();
                otp.otp4 = code[3].ToString();
            });
            Run(otp.CommandSignInOTPBtnClicked);
            // A new number is signed in and lands (through the progress page) on account creation;
            // waiting for it keeps that late navigation out of the next test's run.
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app).BindingContext is NorteZa.UserModule.SignUp.ViewModel.SignUpCreateAccountViewModel
                && !string.IsNullOrEmpty(Helpers.Settings.Settings.CurrentAccessToken)));
            Clear();
            return (app, phone);
        }

        /// <summary>Opens the view model's page as the app's commands do and waits for it on top.</summary>
        public static TViewModel Open<TViewModel>(App app, object parameter = null) where TViewModel : BaseViewModel
        {
            FormsHost.Invoke(() =>
            {
                var navigation = Locator.Instance.Resolve<INavigationService>();
                _ = parameter == null ? navigation.NavigateToAsync<TViewModel>() : navigation.NavigateToAsync<TViewModel>(parameter);
            });
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app).BindingContext is TViewModel));
            return (TViewModel)FormsHost.Invoke(() => AppFixture.CurrentPage(app).BindingContext);
        }

        /// <summary>The view model of the page on top, once it is of the given type.</summary>
        public static TViewModel WaitForPage<TViewModel>(App app) where TViewModel : class
        {
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app).BindingContext is TViewModel), "expected the page of " + typeof(TViewModel).Name + ", on top: " + FormsHost.Invoke(() => AppFixture.CurrentPage(app).BindingContext?.GetType().Name + " popups: " + string.Join(",", PopupNavigation.Instance.PopupStack.Select(p => p.GetType().Name))));
            return (TViewModel)FormsHost.Invoke(() => AppFixture.CurrentPage(app).BindingContext);
        }

        /// <summary>
        /// Taps the tile the page's CollectionView shows for the item: its template's tap gesture,
        /// with the command and parameter the template binds.
        /// </summary>
        public static void TapItem(Page page, object item)
        {
            FormsHost.Invoke(() =>
            {
                var view = (View)NorteZa.Tests.Menu.MenuTests.Find<CollectionView>(page).ItemTemplate.CreateContent();
                view.BindingContext = item;
                var tap = view.GestureRecognizers.OfType<TapGestureRecognizer>().Single();
                tap.Command.Execute(tap.CommandParameter);
            });
        }

        public static void Run(ICommand command, object parameter = null)
        {
            FormsHost.Invoke(() => command.Execute(parameter));
        }

        public static T Read<T>(Func<T> read)
        {
            return FormsHost.Invoke(read);
        }

        /// <summary>The saved payments in the device database (MyPaymentsTable).</summary>
        public static System.Collections.Generic.List<MyPaymentsTable> SavedPayments()
        {
            var repository = Locator.Instance.Resolve<IViewModelRepositoryService<MyPaymentsRepositoryService>>();
            var read = System.Threading.Tasks.Task.Run(() => repository.GetAllRecords());
            Assert.True(read.Wait(5000), "reading MyPaymentsTable did not finish");
            return (System.Collections.Generic.List<MyPaymentsTable>)read.Result;
        }

        /// <summary>Empties MyPaymentsTable, which the fixture's database keeps between tests.</summary>
        public static void Clear()
        {
            var repository = Locator.Instance.Resolve<IViewModelRepositoryService<MyPaymentsRepositoryService>>();
            Assert.True(System.Threading.Tasks.Task.Run(() => repository.RemoveRecord(null)).Wait(5000), "clearing MyPaymentsTable did not finish");
        }

        public static bool Wait(Func<bool> condition, int seconds = 10)
        {
            return AppFixture.WaitFor(condition, seconds);
        }
    }
}
