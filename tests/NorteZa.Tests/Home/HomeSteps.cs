using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DLToolkit.Forms.Controls;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Onboarding.View;
using NorteZa.Onboarding.ViewModel;
using NorteZa.Services.NavigationServices;
using NorteZa.UserModule.Delivery.View;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Host;
using Xunit;

namespace NorteZa.Tests.Home
{
    /// <summary>Steps shared by the home-area tests: the guest path from the first run to the home page.</summary>
    public static class HomeSteps
    {
        public static void Run(ICommand command, object parameter = null)
        {
            FormsHost.Invoke(() => command.Execute(parameter));
        }

        public static T Vm<T>(Page page) where T : class
        {
            return FormsHost.Invoke(() => page.BindingContext as T);
        }

        public static T WaitPage<T>(App app, int seconds = 20) where T : Page
        {
            Assert.True(AppFixture.WaitFor(() => AppFixture.CurrentPage(app) is T, seconds),
                "expected " + typeof(T).Name + " but the app shows " + FormsHost.Invoke(() => AppFixture.CurrentPage(app)?.GetType().Name));
            return (T)AppFixture.CurrentPage(app);
        }

        public static INavigationService Navigation => Locator.Instance.Resolve<INavigationService>();

        /// <summary>
        /// Every element of type T a page shows (logical children, depth first), with the cells a
        /// ListView makes for its rows as a renderer asks for them.
        /// </summary>
        public static List<T> Views<T>(Element root) where T : Element
        {
            var found = new List<T>();
            if (root is T match)
            {
                found.Add(match);
            }
            IEnumerable<Element> children = ((IElementController)root).LogicalChildren;
            if (root is ListView list)
            {
                var rows = ((ITemplatedItemsView<Cell>)list).TemplatedItems;
                children = Enumerable.Range(0, rows.Count).Select(i => (Element)rows[i]);
            }
            else if (root is ViewCell cell && cell.View != null)
            {
                children = new[] { cell.View };
            }
            foreach (var child in children.ToList())
            {
                found.AddRange(Views<T>(child));
            }
            return found;
        }

        /// <summary>The view with a tap gesture that shows the given item.</summary>
        public static View Tile(Element root, object item)
        {
            return FormsHost.Invoke(() => Views<View>(root).First(v => v.BindingContext == item && v.GestureRecognizers.OfType<TapGestureRecognizer>().Any()));
        }

        /// <summary>A tap on a view: its own tap gesture, or the first one inside it, is sent as a tap.</summary>
        public static void Tap(Element view)
        {
            FormsHost.Invoke(() =>
            {
                var tapped = FindTapped(view);
                Assert.True(tapped != null, "no tap gesture in " + view.GetType().Name);
                tapped.GestureRecognizers.OfType<TapGestureRecognizer>().First().SendTapped(tapped);
            });
        }

        private static View FindTapped(Element element)
        {
            return element is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any() ? view
                : ((IElementController)element).LogicalChildren.Select(FindTapped).FirstOrDefault(v => v != null);
        }

        /// <summary>
        /// Closes the popups once the toasts have closed themselves: a toast taken off early still pops
        /// the top popup when its time ends, which may be a later test's.
        /// </summary>
        public static void PopAll()
        {
            Assert.True(AppFixture.WaitFor(() => !Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.OfType<NotificationPopup>().Any()), "toasts closed");
            FormsHost.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false));
        }

        /// <summary>A press on the button with the text inside the element (the item's button when an item is given).</summary>
        public static void Press(Element root, string text, object item = null)
        {
            FormsHost.Invoke(() =>
            {
                var button = Views<Button>(root).FirstOrDefault(b => b.Text == text && (item == null || b.BindingContext == item));
                Assert.True(button != null, "no button " + text);
                ((IButtonController)button).SendClicked();
            });
        }

        /// <summary>The views a list shows, one for each row (a flow list: one for each item of a row).</summary>
        public static List<View> ItemViews(ListView list)
        {
            return FormsHost.Invoke(() => Enumerable.Range(0, list.TemplatedItems.Count)
                .Select(i => ((ViewCell)list.TemplatedItems[i]).View)
                .SelectMany<View, View>(v => list is FlowListView ? ((Grid)v).Children : new[] { v })
                .ToList());
        }

        /// <summary>The view a list or a repeater shows for the item.</summary>
        public static View ItemView(Element host, object item)
        {
            var views = host is ListView list ? ItemViews(list) : FormsHost.Invoke(() => ((StackLayout)((ScrollView)host).Content).Children.ToList());
            var view = views.FirstOrDefault(v => FormsHost.Invoke(() => v.BindingContext) == item);
            Assert.True(view != null, "no view for " + item);
            return view;
        }

        /// <summary>A tap on the list row that shows the item.</summary>
        public static void TapRow(ListView list, object item)
        {
            FormsHost.Invoke(() =>
            {
                var index = Enumerable.Range(0, list.TemplatedItems.Count)
                    .First(i => list.TemplatedItems[i].BindingContext is IList<object> row ? row.Contains(item) : list.TemplatedItems[i].BindingContext == item);
                list.NotifyRowTapped(index, list.TemplatedItems[index]);
            });
        }

        private static App guestApp;
        private static string guestSettings;

        /// <summary>
        /// The home page of a guest session: the one started earlier in this run when the app is still the
        /// current one (back to its root page), else a new start through the guest path.
        /// </summary>
        public static App Home(AppFixture fixture)
        {
            var settings = Environment.GetEnvironmentVariable("NORTEZA_SETTINGS_FILE");
            if (guestApp != null && settings == guestSettings && FormsHost.Invoke(() => Application.Current == guestApp))
            {
                FormsHost.Invoke(() =>
                {
                    Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false);
                    return ((NavigationPage)guestApp.MainPage).PopToRootAsync(false);
                });
                WaitPage<HomaMaincategoryPage>(guestApp);
                return guestApp;
            }
            guestApp = StartAsGuest(fixture);
            guestSettings = Environment.GetEnvironmentVariable("NORTEZA_SETTINGS_FILE");
            return guestApp;
        }

        private static int phoneSeed = new Random().Next(1000000, 8000000);

        /// <summary>
        /// A returning customer (account made, a pickup store as default) made in the server, then signed in
        /// from a first run by phone number and the code the server sent, up to the home page.
        /// </summary>
        public static App StartAsCustomer(AppFixture fixture)
        {
            var phone = "76" + System.Threading.Interlocked.Increment(ref phoneSeed).ToString("D7");
            lock (fixture.State.Sync)
            {
                var user = fixture.State.NewUser("+94" + phone, phone, "1", false, null);
                user.AccountCreated = true;
                user.FirstName = "Nimal";
                user.LastName = "Perera";
                user.DefaultOrderTypeId = "2";
                user.DefaultObjectId = "O1";
            }
            guestApp = null;
            fixture.FreshSettings();
            FormsHost.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAllAsync(false));
            var app = fixture.Start();
            Run(Vm<OnBoardingViewModel>(WaitPage<OnBoardingPage>(app)).ICommandSkipButtonTapped);
            var signIn = Vm<SignInPhonenumViewModel>(WaitPage<NorteZa.UserModule.SignIn.View.SignInPhonenumPage>(app));
            Assert.True(AppFixture.WaitFor(() => !string.IsNullOrEmpty(signIn.CountryCode)));
            FormsHost.Invoke(() => signIn.MobileNoEntryValues = phone);
            Run(signIn.CommandSignInBtnClicked);
            Assert.True(AppFixture.WaitFor(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack.Count == 1));
            var confirm = FormsHost.Invoke(() => Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopupStack[0].BindingContext);
            Run((ICommand)confirm.GetType().GetProperty("ICommandRepeatYes").GetValue(confirm));
            var otp = Vm<NorteZa.UserModule.OTP.ViewModel.SignInOTPpageViewModel>(WaitPage<NorteZa.UserModule.OTP.View.SignInOTPpage>(app));
            var code = fixture.State.LastMessageTo("+94" + phone).Code;
            FormsHost.Invoke(() =>
            {
                otp.otp1 = code.Substring(0, 1);
                otp.otp2 = code.Substring(1, 1);
                otp.otp3 = code.Substring(2, 1);
                otp.otp4 = code.Substring(3);
            });
            Run(otp.CommandSignInOTPBtnClicked);
            WaitPage<HomaMaincategoryPage>(app, 30);
            return app;
        }

        /// <summary>First run, onboarding skipped, guest sign-in, store pickup at the first outlet, home.</summary>
        public static App StartAsGuest(AppFixture fixture)
        {
            fixture.FreshSettings();
            var app = fixture.Start();
            var onboarding = WaitPage<OnBoardingPage>(app);
            Run(Vm<OnBoardingViewModel>(onboarding).ICommandSkipButtonTapped);
            var signIn = WaitPage<NorteZa.UserModule.SignIn.View.SignInPhonenumPage>(app);
            Run(Vm<SignInPhonenumViewModel>(signIn).CommandSignInGuestBtnClicked);
            PickUpAtFirstOutlet(app);
            WaitPage<HomaMaincategoryPage>(app, 30);
            return app;
        }

        /// <summary>From the delivery/pickup page: store pickup at the first city's first outlet.</summary>
        public static void PickUpAtFirstOutlet(App app)
        {
            var deliveryPickup = WaitPage<DeliveryPickupPage>(app);
            var choose = Vm<DeliveryPickupViewModel>(deliveryPickup);
            Run(choose.ICommand_CheckedStorePickup);
            Run(choose.ICommandContinue);
            var pickup = WaitPage<StorePickupPage>(app);
            var store = Vm<StorePickupViewModel>(pickup);
            Assert.True(AppFixture.WaitFor(() => store.cityList != null && store.cityList.Count > 0));
            FormsHost.Invoke(() => store.SelectedDeliveryCity = store.cityList.First());
            Run(store.SelectBySelection_BehaviorSuburb);
            Assert.True(AppFixture.WaitFor(() => store.OutletList != null && store.OutletList.Count > 0));
            FormsHost.Invoke(() => store.SelectedSuburb = store.OutletList.First());
            Run(store.ICommandContinueTappedcmd);
        }
    }
}
