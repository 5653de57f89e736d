/*
 * Backs a slide-out side menu that is shown as a popup. Opening the menu rebuilds its list of
 * entries and pushes one shared menu view bound to this instance, but only when no popup is
 * already on screen. Selecting an entry first pops every popup, then compares the entry's Title
 * with fixed strings to choose what to do: navigate, show the guest prompt, or log out. The Title
 * strings built in LoadMenuItemsCollection and the ones tested in MenuItemSelectedAsync must match
 * exactly, or a tap on that entry does nothing. Logout clears stored tokens, the availability
 * lists and two local repositories once the user confirms.
 */
using NorteZa.AvailabilityChecker.ViewModel;
using NorteZa.HomeModule.CataloguesAndDealsPage.ViewModel;
using NorteZa.HomeModule.DonationCardPage;
using NorteZa.Helpers.Common;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Menu.View;
using NorteZa.NexusModule.NexusRegistration.ViewModel;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.UserModule.SignIn.ViewModel;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using NorteZa.Services.Common;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills.DependencyInjection;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.UserModule.Profile.ViewModel;

namespace NorteZa.Menu.ViewModel
{
    public class HamburgerViewModel: BaseViewModel
    {
        /// <summary>
        /// The availability checker title is kept in one constant because three places use it:
        /// building the entry, matching a tap, and removing the entry when the feature is off.
        /// </summary>
        const string Menu_AvailabilityChecker = "Check Product Availability";

        /// <summary>
        /// These repositories are resolved from the service locator when the field is initialised,
        /// before the constructor body runs. They are used only on logout, to remove the stored
        /// cart and payment records.
        /// </summary>
        readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository = Locator.Instance.Resolve < IViewModelRepositoryService < CartItemsRepositoryService >> ();
        readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository = Locator.Instance.Resolve<IViewModelRepositoryService<MyPaymentsRepositoryService>>();
        /// <summary>
        /// Resolved in the constructor. Its shopping list, list count and store list are reset on
        /// logout so the next user does not see the previous user's data.
        /// </summary>
        readonly IAvailabilityAPIService AvailabilityAPIService;
        #region Public Properties

        /// <summary>
        /// OpenMasterViewCommand and LeftCommand both run OpenMasterViewSelected, so two bindings
        /// can open the same menu.
        /// </summary>
        public ICommand OpenMasterViewCommand { get; set; }

        public ICommand CloseMasterViewCommand { get; set; }

        public ICommand LeftCommand { get; set; }

        /// <summary>
        /// Receives the tapped SideBarModel as its command parameter, and MenuItemSelectedAsync
        /// dispatches on that item.
        /// </summary>
        public ICommand MenuItemSelectedCommand { get; set; }


        /// <summary>
        /// Replaced with a new collection each time the menu opens, never changed in place. The
        /// setter raises PropertyChanged so a bound list picks up the new instance.
        /// </summary>
        ObservableCollection<SideBarModel> sideBarItems;
        public ObservableCollection<SideBarModel> SideBarItems
        {
            get { return sideBarItems; }
            set { sideBarItems = value; this.OnPropertyChanged("SideBarItems"); }
        }

        int listHeight;
        public int ListHeight
        {
            get { return listHeight; }
            set { listHeight = value; this.OnPropertyChanged("ListHeight"); }
        }

        string userName;
        /// <summary>
        /// Set only in the constructor from Settings.UsersFullName, so it keeps whatever name was
        /// stored when this view model was created.
        /// </summary>
        public string UserName
        {
            get { return userName; }
            set { userName = value; this.OnPropertyChanged("UserName"); }
        }



        #endregion

        #region Constructors

        /// <summary>
        /// Each command wraps an async method in an async lambda. The Command cannot await that
        /// lambda, so exceptions in those methods reach only their own try blocks.
        /// </summary>
        public HamburgerViewModel()
        {
            AvailabilityAPIService = Locator.Instance.Resolve<IAvailabilityAPIService>();
            OpenMasterViewCommand = new Command(async () =>
            {
                await OpenMasterViewSelected();
            });

            CloseMasterViewCommand = new Command(async () =>
            {
                await CloseMasterViewSelected();
            });

            LeftCommand = new Command(async () =>
            {
                await OpenMasterViewSelected();
            });

            // A null parameter is allowed through. MenuItemSelectedAsync still closes the menu in
            // that case and then does nothing more.
            MenuItemSelectedCommand = new Command<SideBarModel>(async (obj) =>
            {
                await MenuItemSelectedAsync(obj);
            });

            UserName = Settings.UsersFullName;
        }

        #endregion

        #region OverridenMethods
        /// <summary>
        /// Adds nothing of its own. The navigation data is passed straight to the base
        /// implementation.
        /// </summary>
        public override Task Initialize(object navigationData)
        {
            return base.Initialize(navigationData);
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The items are rebuilt before the stack check so guest status and Settings flags are read
        /// fresh on every open. For example, a guest sees a "Login" entry, and after signing in the
        /// next open shows "Logout". The items are reloaded even if the menu is already open.
        /// </summary>
        private async Task OpenMasterViewSelected()
        {
            LoadMenuItemsCollection();
            // Pushing only when the popup stack is empty stops a repeated tap from stacking a
            // second copy of the menu.
            if (PopupNavigation.Instance.PopupStack.Count == 0)
            {
                // The menu view is a single shared instance. Its binding context is set before the
                // push so the view binds to this view model's items and commands.
                MasterMenuSliderView.Instance.BindingContext = this;
                await PopupNavigation.Instance.PushAsync(MasterMenuSliderView.Instance, false);
            }
        }

        /// <summary>
        /// Pops every popup on the stack, not just the menu. With an empty stack it returns an
        /// already completed task.
        /// </summary>
        private Task CloseMasterViewSelected()
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                return PopupNavigation.Instance.PopAllAsync();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The menu is closed before any branch runs, so it is gone before navigation or a dialog
        /// appears.
        /// </summary>
        private async Task MenuItemSelectedAsync(SideBarModel _selectedMenuItem)
        {
            await CloseMasterViewSelected();
            if (_selectedMenuItem != null)
            {
                try
                {
                    // Titles are compared with ordinal string equality. A title with no matching
                    // branch falls through without any action.
                    if (_selectedMenuItem.Title == "Home")
                    {
                        // Most branches queue their work on the main thread and return at once.
                        // Any exception raised inside a queued lambda happens after this try block
                        // has exited, so the catch below does not receive it.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>();
                        });
                    }
                   
                    else if (_selectedMenuItem.Title == "Profile Information")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Guest status is checked when the queued work runs. Guests get the
                            // guest popup instead of the profile page.
                            if (AuthService.IsGuest())
                            {
                                await GuestUserPopupService.GuestuserPopup();
                            }
                            else
                            {
                                await NavigationService.NavigateToAsync<ProfileUpdatePageViewModel>();
                            }

                        });
                    }
                    else if (_selectedMenuItem.Title == "Utility Payments")
                    {
                        // Bundles the three app-level utility collections as navigation data. This
                        // branch awaits navigation directly, so its failures do reach the catch
                        // below.
                        var _paymentOverview = new UtilitiesNavData(

                            AppLevelCollections.UtilityPayments,

                            AppLevelCollections.PaymentModes,
                            AppLevelCollections.PaymentModeDetails);

                        await NavigationService.NavigateToAsync<UtilityPaymentsViewModel>(_paymentOverview);


                    }
                    else if (_selectedMenuItem.Title == Menu_AvailabilityChecker)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<AvailabilityHomeViewModel>();
                        });
                    }

                    else if (_selectedMenuItem.Title == "Logout")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (AuthService.IsGuest())
                            {
                                await GuestUserPopupService.GuestuserPopup();
                            }
                            else
                            {
                                // Answering "no" leaves the session, settings and stored records
                                // untouched.
                                var result = await DialogService.ShowConfirmAsync($"Do you want to logout of your account in this device?", "Logout", "yes", "no");
                                if (result)
                                {
                                    // The access token, OTP correlation and refresh token are
                                    // blanked so no credential stays in Settings after logout.
                                    Settings.CurrentAccessToken = string.Empty;
                                    Settings.CurrentOTPCorrelation = string.Empty;
                                    Settings.currentRefreshToken = string.Empty;
                                    // The null-conditional clears run only if the lists exist. The
                                    // count is reset on its own, so it goes back to zero even when
                                    // ShoppingList is null.
                                    AvailabilityAPIService.ShoppingList?.Clear();
                                    AvailabilityAPIService.ShoppingListCount = 0;
                                    AvailabilityAPIService.AvailabilityStoresList?.Clear();
                                    // isSignout is set before navigating to the sign-in page, so
                                    // that page and later code can see it.
                                    Settings.isSignout = true;
                                    // Navigate to sign-in first, then remove the back stack so
                                    // Back cannot return to signed-in pages. The cart and payment
                                    // records are removed only after that, and the Nexus cart flag
                                    // is reset last.
                                    await NavigationService.NavigateToAsync<SignInPhonenumViewModel>();
                                    await NavigationService.RemoveBackStackAsync();
                                    await CartItemsRepository.RemoveRecord();
                                    await MyPaymentsRepository.RemoveRecord();
                                    Settings.NexusItemAddedToCart = false;

                                }
                            }
                            

                        });
                    }
                    else if(_selectedMenuItem.Title == "Login")
                    {
                        // Login only navigates to sign-in and clears the back stack. Nothing is
                        // reset here because a guest has no session to clear.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<SignInPhonenumViewModel>();
                            await NavigationService.RemoveBackStackAsync();
                            
                        });
                    }

                    else if (_selectedMenuItem.Title == "Saved Carts")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            await NavigationService.NavigateToAsync<SaveCartViewModel>();
                        });

                    }

                    else if (_selectedMenuItem.Title == "Delivery Grid")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // One web page view model serves every web-based entry. The
                            // WebviewType value passed as navigation data decides which page it
                            // loads.
                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.DeliveryGridWebViewUrl);
                        });
                    }
                    else if (_selectedMenuItem.Title == "Store Locator")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.StoreLocatorWebViewUrl);
                        });
                    }
                    else if (_selectedMenuItem.Title == "Terms & Conditions")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.TermsAndConditionsWebViewUrl);
                        });
                    }
                    else if (_selectedMenuItem.Title == "Contact Us")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            // Contact Us, Profile Information, Donation Card and Logout are the
                            // branches that send guests to the guest popup.
                            if (AuthService.IsGuest())
                            {
                                await GuestUserPopupService.GuestuserPopup();
                            }
                            else
                            {
                                await NavigationService.NavigateToAsync<ContactUsViewModel>();
                            }

                        });
                    }
                    else if (_selectedMenuItem.Title == "Catalogues & Deals")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<CataloguesAndDealsPageViewModel>();
                        });
                    }
                    else if (_selectedMenuItem.Title == "Privacy Policy")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {

                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.PrivacyPolicyWebViewUrl);
                        });

                    }
                    else if (_selectedMenuItem.Title == "Nexus Registration")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<NexusRegistrationInfoViewModel>();
                        });

                    }
                    else if (_selectedMenuItem.Title == "FAQ")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.FrequencyAskQuestionsWebViewUrl);
                        });

                    }
                    else if (_selectedMenuItem.Title == "About Us")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.AboutUsWebViewUrl);
                        });
                    }
                    else if (_selectedMenuItem.Title == "Help Me Navigate")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.UserGuideUrl);
                        });

                    }

                    else if (_selectedMenuItem.Title == "Donation Card")
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            if (AuthService.IsGuest())
                            {
                                await GuestUserPopupService.GuestuserPopup();
                            }
                            else
                            {
                                // Settings.DonationProperty is passed as navigation data to the
                                // donation page.
                                await NavigationService.NavigateToAsync<DonationCardViewModel>(Settings.DonationProperty);
                            }
                        });
                    }

                }
                catch (Exception exception)
                {
                    // Only exceptions thrown synchronously in this try block, or from the awaited
                    // Utility Payments navigation, arrive here. Closing the menu happens before
                    // the try.
                    TrackError(exception);
                }
            }
        }

        /// <summary>
        /// Builds the full fixed list of entries in the order they are placed in SideBarItems. Each
        /// entry's title, subtitle and icon are literals, except the last entry, whose values
        /// depend on guest status.
        /// </summary>
        private void LoadMenuItemsCollection()
        {
            try
            {
                // Two mechanisms hide entries. Donation Card always stays in the collection with
                // IsVisibleMenu taken from Settings, while the availability checker entry is
                // removed from the collection entirely.
                var listsidebar = new ObservableCollection<SideBarModel>
                {
                    new SideBarModel() {
                        Title = "Home", SecondoryTitle = "Go to Home page",
                        IconSource = "ic_menu_home", IsVisibleMenu = true
                    },
                    new SideBarModel() {
                        Title = "Profile Information", SecondoryTitle = "Change your account details",
                        IconSource = "Profile_person", IsVisibleMenu = true
                    },
                    new SideBarModel() {
                        Title = "Utility Payments", SecondoryTitle = "Pay all your bills at the comfort of your home",
                        IconSource = "ic_menu_reciept", IsVisibleMenu =true },

                    new SideBarModel() {Title = Menu_AvailabilityChecker, SecondoryTitle = "Check product availability in stores", IconSource = "ic_menu_availabilityChecker", IsVisibleMenu = true},

                    new SideBarModel() {
                        Title = "Saved Carts", SecondoryTitle = "Go to saved carts",
                        IconSource = "ic_menu_purchases", IsVisibleMenu =  true },
                    new SideBarModel() {
                        Title = "Delivery Grid", SecondoryTitle = "Know where we deliver to",
                        IconSource = "local_shipping", IsVisibleMenu =  true },
                    new SideBarModel() {
                        Title = "Store Locator", SecondoryTitle = "Locate your closest Rentenor store",
                        IconSource = "ic_menu_branch_finder", IsVisibleMenu = true },
                    new SideBarModel()
                    {
                        Title = "Nexus Registration",
                        SecondoryTitle = "Be a part of the largest loyalty programme in Sri Lanka",
                        IconSource = "ic_menu_nexus_reg",
                         IsVisibleMenu = true
                    },
                     new SideBarModel()
                    {
                        Title = "Donation Card",
                        SecondoryTitle = "Let's fight hunger together",
                        IconSource = "ic_menu_donation",
                         IsVisibleMenu = Settings.IsDonationAvailabel
                    },
                    new SideBarModel() {
                        Title = "Catalogues & Deals", SecondoryTitle = "Download our product catalogue",
                        IconSource = "ic_menu_catalogue", IsVisibleMenu = true },
                    new SideBarModel() {
                        Title = "FAQ", SecondoryTitle = "We've got your frequent questions answered here",
                        IconSource = "ic_menu_faq", IsVisibleMenu = true },
                    new SideBarModel() {
                        Title = "About Us", SecondoryTitle = "Want to know more about us?",
                        IconSource = "ic_menu_about_us", IsVisibleMenu = true },
                       new SideBarModel() {
                        Title = "Contact Us", SecondoryTitle = "We are happy to assist you",
                        IconSource = "ic_menu_call", IsVisibleMenu = true },
                         new SideBarModel() {
                        Title = "Terms & Conditions", SecondoryTitle = "Know how this App is governed",
                        IconSource = "ic_menu_policy", IsVisibleMenu = true },
                    new SideBarModel() {
                        Title = "Privacy Policy", SecondoryTitle = "We've got you protected. Click to know more",
                        IconSource = "ic_menu_privacy", IsVisibleMenu = true },
                    new SideBarModel() {
                        Title = "Help Me Navigate", SecondoryTitle = "Know how to navigate through the app",
                        IconSource = "ic_menu_help", IsVisibleMenu = true },
                    new SideBarModel()
                    {
                        Title = AuthService.IsGuest() ? "Login" : "Logout",
                        SecondoryTitle = AuthService.IsGuest() ? "Access full set of features" : "Logout of the App",
                        IconSource = AuthService.IsGuest() ? "ic_menu_login" : "ic_menu_logout",
                         IsVisibleMenu = true
                    }
                };

                // The list literal contains exactly one entry with this title, so First always
                // finds a match and only that entry is removed.
                if (!Settings.IsAvailibiltyCheckerAvailable)
                {
                    listsidebar.Remove(listsidebar.Where(item => item.Title == Menu_AvailabilityChecker).First());                    
                }

                // Assigning the new collection through the property raises the change notification
                // that refreshes the bound menu list.
                SideBarItems = listsidebar;

            }
            catch (Exception ex)
            {
                // If building the list throws, SideBarItems keeps its previous collection, or
                // stays null if it was never loaded.
                TrackError(ex);
            }
        }
        #endregion




    }
}
