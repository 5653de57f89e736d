/*
 * Provides the steps the cart tests build on: sign in through the app's own screens, navigate to
 * pages, fill the device cart, run commands, and place an order straight against the server.
 * StartSignedIn prepares a user in the fixture's shared State under its Sync lock, starts the app,
 * and drives onboarding, the phone page, the confirm popup and the OTP page until an access token
 * is stored and the home page is shown. The other helpers expect that signed-in app: Open and
 * WaitForPage poll AppFixture.CurrentPage, and Checkout reuses the stored access token. View-model
 * and settings access goes through FormsHost.Invoke.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Windows.Input;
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

namespace NorteZa.Tests.Cart
{
    /// <summary>Steps the cart and order tests share: sign-in as the app does, cart rows, navigation, commands.</summary>
    public static class CartSteps
    {
        /// <summary>
        /// Executes the command through FormsHost.Invoke, the same route every other view-model
        /// touch here takes; parameter is what the bound view would pass, such as the tapped cart
        /// line.
        /// </summary>
        public static void Run(ICommand command, object parameter = null)
        {
            FormsHost.Invoke(() => command.Execute(parameter));
        }

        /// <summary>
        /// A returning customer whose default is pickup at O1: onboarding skip, phone number,
        /// confirm popup, the OTP the server sent; the app then stores the pickup choice.
        /// </summary>
        public static App StartSignedIn(AppFixture fixture, string digits)
        {
            // The fixture user is keyed by the prefixed number, while the sign-in entry below is
            // given only the digits.
            var phone = "+94" + digits;
            // State is shared with the rest of the fixture, so every read or write of it here
            // holds State.Sync.
            lock (fixture.State.Sync)
            {
                // An existing user for this phone is reused, so each call makes that user a
                // returning customer with a completed account and default order type 2 at store
                // O1.
                var user = fixture.State.UserByPhone(phone) ?? fixture.State.NewUser(phone, digits, "1", false, "test-device");
                user.AccountCreated = true;
                user.FirstName = "Nimal";
                user.LastName = "Perera";
                user.Email = "nimal" + digits + "@example.lk";
                user.DefaultOrderTypeId = "2";
                user.DefaultObjectId = "O1";
            }
            // Runs before Start, so whatever it prepares is in place when the app launches.
            fixture.FreshSettings();
            var app = fixture.Start();
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is OnBoardingPage), "onboarding");
            Run(((OnBoardingViewModel)Vm(app)).ICommandSkipButtonTapped);
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInPhonenumPage), "sign-in page");
            var signIn = (SignInPhonenumViewModel)Vm(app);
            // The phone page fills CountryCode on its own; the failure message lists the four
            // newest dialog log entries, newest first.
            Assert.True(AppFixture.WaitFor(() => !string.IsNullOrEmpty(signIn.CountryCode)),
                "country codes; dialogs: " + string.Join(" | ", Acr.UserDialogs.UserDialogs.Log.Reverse().Take(4).Select(r => r.ToString())));
            FormsHost.Invoke(() => signIn.MobileNoEntryValues = digits);
            Run(signIn.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => PopupNavigation.Instance.PopupStack.LastOrDefault() is PhoneNumberConfirmationPopup),
                "confirm popup; dialogs: " + string.Join(" | ", Acr.UserDialogs.UserDialogs.Log.Reverse().Take(3).Select(r => r.ToString())));
            FormsHost.Invoke(() =>
            {
                // The confirm command is looked up by name with reflection on the popup's
                // BindingContext and run with a null parameter.
                var popup = PopupNavigation.Instance.PopupStack.Last();
                ((ICommand)popup.BindingContext.GetType().GetProperty("ICommandRepeatYes").GetValue(popup.BindingContext)).Execute(null);
            });
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is SignInOTPpage),
                "otp page; shown " + AppFixture.CurrentPage(app)?.GetType().Name + "; dialogs: " + string.Join(" | ", Acr.UserDialogs.UserDialogs.Log.Reverse().Take(4).Select(r => r.ToString())));
            string code;
            lock (fixture.State.Sync)
            {
                // Takes the code from the latest message the server state holds for this phone;
                // the code must have at least four characters, or Substring throws
                // ArgumentOutOfRangeException.
                code = fixture.State.LastMessageTo(phone).Code;
            }
            var otp = (SignInOTPpageViewModel)Vm(app);
            FormsHost.Invoke(() =>
            {
                // Each OTP box holds one character, filled in order from the code.
                otp.otp1 = code.Substring(0, 1);
                otp.otp2 = code.Substring(1, 1);
                otp.otp3 = code.Substring(2, 1);
                otp.otp4 = code.Substring(3, 1);
            });
            Run(otp.CommandSignInOTPBtnClicked);
            // Sign-in counts as done only when the OTP page has been left and an access token is
            // stored; either one alone is not enough.
            Assert.True(AppFixture.WaitFor(() => !(AppFixture.CurrentPage(app) is SignInOTPpage)
                && !string.IsNullOrEmpty(NorteZa.Helpers.Settings.Settings.CurrentAccessToken)), "signed in");
            // The progress page goes home after its pause; wait for it so no navigation is left pending.
            WaitForPage<NorteZa.HomeModule.HomePage.View.HomaMaincategoryPage>(app);
            // Pops every popup without animation, so the next step starts with an empty popup
            // stack.
            FormsHost.Invoke(() => PopupNavigation.Instance.PopAllAsync(false));
            return app;
        }

        /// <summary>
        /// Returns the BindingContext of whatever page is current; callers cast it to the view
        /// model they expect.
        /// </summary>
        public static object Vm(App app)
        {
            return FormsHost.Invoke(() => AppFixture.CurrentPage(app).BindingContext);
        }

        /// <summary>Opens the page of a view model as the app's commands do and waits for it.</summary>
        public static TPage Open<TViewModel, TPage>(App app, object parameter = null)
            where TViewModel : NorteZa.Helpers.DIBaseViewModel.BaseViewModel
            where TPage : Page
        {
            // The navigation task is discarded; WaitForPage below does the waiting by polling the
            // current page.
            FormsHost.Invoke(() => { _ = Locator.Instance.Resolve<INavigationService>().NavigateToAsync<TViewModel>(parameter); });
            return WaitForPage<TPage>(app);
        }

        public static TPage WaitForPage<TPage>(App app) where TPage : Page
        {
            Page page = null;
            // The lambda stores each page it sees, so a failure message names the last page that
            // was shown.
            Assert.True(AppFixture.WaitFor(() => (page = AppFixture.CurrentPage(app)) is TPage), $"expected {typeof(TPage).Name}, shown: {page?.GetType().Name}");
            return (TPage)page;
        }

        /// <summary>Fills the card page's form with a test card, as a customer types it.</summary>
        public static void EnterCard(NorteZa.CartModule.CheckOutPage.ViewModel.CardDetailsViewModel card)
        {
            FormsHost.Invoke(() =>
            {
                card.FirstName = "Nimal";
                card.LastName = "Perera";
                card.CardNumber = "4111 1111 1111 1111";
                card.ExpiryMonth = "12";
                // The expiry year is two years after today, so it stays in the future whenever the
                // test runs.
                card.ExpiryYear = (DateTime.Today.Year + 2).ToString();
                card.SecurityCode = "123";
            });
        }

        /// <summary>Puts lines in the device cart the way the item pages do (CartItemsTable upserts).</summary>
        public static void FillCart(params CartItemsTable[] rows)
        {
            // Uses the same repository service the app resolves from its Locator.
            var repository = Locator.Instance.Resolve<IViewModelRepositoryService<CartItemsRepositoryService>>();
            // RemoveRecord(null) runs first, then each row is inserted in order; blocking on
            // GetResult means the cart is written before the method returns.
            repository.RemoveRecord(null).GetAwaiter().GetResult();
            foreach (var row in rows)
            {
                repository.InsertRecord(row).GetAwaiter().GetResult();
            }
        }

        /// <summary>A line counted in items (minimum 1, slab 1, base quantity 1).</summary>
        public static CartItemsTable Row(string id, string name, double price, double qty)
        {
            // Available stock is 50 and the added time is now; tests that need a different stock
            // change the returned row before calling FillCart.
            return new CartItemsTable
            {
                ITEM_ID = id,
                ITEM_NAME = name,
                CART_ITEM_QTY = qty,
                CART_ITEM_PRICE = price,
                CART_ITEM_SLAB_QTY = 1,
                ITEM_MIN_PER_ORDER = 1,
                ITEM_BASE_QTY = 1,
                CART_ITEM_AVAILABLE_STOCK = 50,
                CART_ADDEDTIME = DateTime.Now
            };
        }

        /// <summary>Places an order through the server's checkout route with the app's access token.</summary>
        public static string Checkout(AppFixture fixture, string productId, double qty, string paymentMethodId = "2")
        {
            // The access token comes from the signed-in app's settings, so StartSignedIn must have
            // run first.
            var token = FormsHost.Invoke(() => NorteZa.Helpers.Settings.Settings.CurrentAccessToken);
            var url = Environment.GetEnvironmentVariable("RENTENOR_API_URL") + "/api/v1/dev/order-service/checkout";
            // The order is a pickup, type 2 at store O1, for tomorrow, with a single product; qty
            // uses double's culture-sensitive ToString, so 1.5 is written as 1.5 only under a
            // culture whose decimal separator is a point.
            var body = "{\"orderTypeId\":\"2\",\"storeId\":\"O1\",\"orderDate\":\"" + DateTime.Today.AddDays(1).ToString("yyyy-MM-dd")
                + "\",\"timeSlot\":\"10:00-12:00\",\"paymentMethodId\":\"" + paymentMethodId + "\",\"products\":[{\"id\":\"" + productId + "\",\"qty\":" + qty + "}]}";
            using (var client = new HttpClient())
            {
                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + token);
                // Blocks on the request and the body; a failed request surfaces here as an
                // exception.
                var text = client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result;
                Assert.Contains("\"isSuccess\":true", text);
                var node = System.Text.Json.Nodes.JsonNode.Parse(text);
                // The result field holds a JSON string, which is parsed a second time to read
                // orderNo.
                return System.Text.Json.Nodes.JsonNode.Parse((string)node["result"])["orderNo"].ToString();
            }
        }
    }
}
