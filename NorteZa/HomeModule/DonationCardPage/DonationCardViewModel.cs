/*
 * Drives a donation card page by turning a unit donation value into a payable total and handing
 * that total to the card payment flow. Initialize takes a DonationCard and sets the unit price.
 * The quantity can change through the add and remove commands or through text typed into
 * DisplayQuantity. Each path recomputes Total as price times quantity and updates the pay button's
 * caption and visibility, so all four values share state. PayMethod reads DonationCardProperty, so
 * Initialize must have received a card first. The rest of the page is three mutually exclusive
 * expandable sections, three external links and a terms page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.DonationCardPage.Model;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.UtilityModule.Model;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using UXDivers.Grial;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorteZa.HomeModule.DonationCardPage
{
    /// <summary>
    /// Bindable state for the donation page. Every setter raises OnPropertyChanged with the
    /// property's own name so the bound view refreshes.
    /// </summary>
    public class DonationCardViewModel : BaseViewModel
    {
        public string Title { get; set; } = "Donation Card";


        private DonationCard donationCardProperty;
        public DonationCard DonationCardProperty
        {
            get
            {
                return donationCardProperty;
            }
            set
            {
                donationCardProperty = value;
                OnPropertyChanged("DonationCardProperty");
            }
        }

        /// <summary>
        /// Price of one unit, taken from the card's donationValue. It stays 0 if Initialize got no
        /// data, and then every total is 0.
        /// </summary>
        private double donatePrice;
        public double DonatePrice
        {
            get
            {
                return donatePrice;
            }
            set
            {
                donatePrice = value;
                OnPropertyChanged("DonatePrice");
            }
        }

        /// <summary>
        /// Quantity as a number. It is held as a double but only ever changes by whole steps or
        /// from int.Parse, so ToString gives text such as "3" that int.Parse accepts again.
        /// </summary>
        private double displayAddQty;
        public double DisplayAddQty
        {
            get
            {
                return displayAddQty;
            }
            set
            {
                displayAddQty = value;
                OnPropertyChanged("DisplayAddQty");
            }
        }


        private string payButtonText = "Pay Now";
        public string PayButtonText
        {
            get
            {
                return payButtonText;
            }
            set
            {
                payButtonText = value;
                OnPropertyChanged("PayButtonText");
            }
        }

        /// <summary>
        /// Price times quantity. For example, a price of 250 and a quantity of 3 give 750, shown as
        /// "Pay Rs. 750.00".
        /// </summary>
        private double total;
        public double Total
        {
            get
            {
                return total;
            }
            set
            {
                total = value;
                OnPropertyChanged("Total");
            }
        }


        /// <summary>
        /// Set while PayMethod runs so that repeated taps do not start a second navigation. It is
        /// cleared in PayMethod's finally block.
        /// </summary>
        bool wasPressedPay;

        private string displayDonatePrice;
        public string DisplayDonatePrice
        {
            get { return displayDonatePrice; }
            set
            {
                displayDonatePrice = value;
                OnPropertyChanged("DisplayDonatePrice");
            }
        }


        private bool isPayButtonVisible;

        public bool IsPayButtonVisible
        {
            get { return isPayButtonVisible; }
            set
            {
                isPayButtonVisible = value;
                OnPropertyChanged("IsPayButtonVisible");
            }
        }

        /// <summary>
        /// The quantity as text, two-way bound and also set by AddMethod and RemoveMethod. An empty
        /// or null value resets the quantity, total and button, while a number recomputes them.
        /// </summary>
        private string displayQuantity;
        public string DisplayQuantity
        {
            get { return displayQuantity; }
            set
            {
                displayQuantity = value;

                if (!string.IsNullOrEmpty(displayQuantity))
                {
                    try
                    {
                        // Text that int.Parse rejects throws, and the catch below ignores it.
                        // The stored text changes, but the count, total and button keep their
                        // previous values.
                        DisplayAddQty = int.Parse(displayQuantity);

                        // The button is only switched on when hidden and only switched off at
                        // zero. Typing "0" hides it and restores the "Pay Now" caption.
                        if (DisplayAddQty > 0 && !IsPayButtonVisible)
                        {
                            IsPayButtonVisible = true;
                        }
                        else if (DisplayAddQty == 0)
                        {
                            IsPayButtonVisible = false;
                            PayButtonText = "Pay Now";
                        }

                        // A total of 0 or less leaves the caption as it was, so after typing "0"
                        // the caption stays "Pay Now".
                        Total = DonatePrice * DisplayAddQty;

                        if (Total > 0)
                        {
                            PayButtonText = "Pay Rs. " + string.Format("{0:0.00}", Total);
                        }
                    }
                    catch (Exception ex)
                    {

                    }

                }
                else
                {
                    // Clearing the text counts as a quantity of zero.
                    IsPayButtonVisible = false;
                    DisplayAddQty = 0;
                    Total = 0;
                    PayButtonText = "Pay Now";
                }

                OnPropertyChanged("DisplayQuantity");
            }
        }

        public ICommand AddItemCommand { get; set; }
        public ICommand RemoveItemCommand { get; set; }
        public ICommand PayCommand { get; set; }
        public ICommand ITermsandConditions { get; set; }

        /// <summary>
        /// Three flags for collapsible sections. The tap handlers below keep at most one of them
        /// true.
        /// </summary>
        private bool isVisibleFist;
        public bool IsVisibleFist
        {
            get
            {
                return isVisibleFist;
            }
            set
            {
                isVisibleFist = value;
                OnPropertyChanged("IsVisibleFist");
            }
        }


        private bool isVisibleSecond;
        public bool IsVisibleSecond
        {
            get
            {
                return isVisibleSecond;
            }
            set
            {
                isVisibleSecond = value;
                OnPropertyChanged("IsVisibleSecond");
            }
        }

        private bool isVisibleThird;
        public bool IsVisibleThird
        {
            get
            {
                return isVisibleThird;
            }
            set
            {
                isVisibleThird = value;
                OnPropertyChanged("IsVisibleThird");
            }
        }


        public ICommand ICommandFirstTapped { get; set; }
        public ICommand ICommandSecondTapped { get; set; }
        public ICommand ICommandThirdTapped { get; set; }


        public ICommand ICommandFirst { get; set; }
        public ICommand ICommandSecond { get; set; }
        public ICommand ICommandThird { get; set; }


        /// <summary>
        /// Wires each command to its handler. The async lambdas are not awaited by Command, so the
        /// handlers run fire-and-forget.
        /// </summary>
        public DonationCardViewModel()
        {
            AddItemCommand = new Command(async () => await AddMethod());

            RemoveItemCommand = new Command(async () => await RemoveMethod());

            PayCommand = new Command(async () => await PayMethod());

            ITermsandConditions = new Command(async () => await TermsandConditionMethod());

            ICommandFirstTapped = new Command(FirstTapped);

            ICommandSecondTapped = new Command(SecondTapped);

            ICommandThirdTapped = new Command(ThirdTapped);

            ICommandFirst = new Command(FirstLink);

            ICommandSecond = new Command(SecondLink);

            ICommandThird = new Command(ThirdLink);

        }

        /// <summary>
        /// Opens the address in the browser mode the platform prefers, which may be in-app or
        /// external.
        /// </summary>
        public async Task OpenBrowser(Uri uri)
        {
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }

        /// <summary>
        /// Link handlers are async void because Command takes a synchronous delegate. Each one only
        /// opens a fixed address.
        /// </summary>
        private async void ThirdLink(object obj)
        {
            await OpenBrowser(new Uri("https://www.social.example/charity-three/"));
        }

        private async void SecondLink(object obj)
        {
            await OpenBrowser(new Uri("https://charity-two.example/"));
        }

        private async void FirstLink(object obj)
        {
            await OpenBrowser(new Uri("https://charity-one.example/"));
        }

        /// <summary>
        /// Toggles this section and closes the other two. Tapping an open section therefore leaves
        /// all three closed.
        /// </summary>
        private void ThirdTapped(object obj)
        {
            IsVisibleThird = !IsVisibleThird;
            IsVisibleSecond = false;
            IsVisibleFist = false;

        }

        private void SecondTapped(object obj)
        {
            IsVisibleSecond = !IsVisibleSecond;
            IsVisibleFist = false;
            IsVisibleThird = false;
        }

        private void FirstTapped(object obj)
        {
            IsVisibleFist = !IsVisibleFist;
            IsVisibleSecond = false;
            IsVisibleThird = false;
        }

        /// <summary>
        /// Expects a DonationCard as navigation data. When it is null nothing is set and the price
        /// stays 0.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            if (navigationData != null)
            {
                DonationCardProperty = navigationData as DonationCard;

                // Copies the card's value as the unit price used by every total calculation.
                DonatePrice = DonationCardProperty.donationValue;

                // Shows the unit price with two decimals and no space after "Rs.", for example
                // "Rs.250.00". The decimal separator follows the current culture.
                DisplayDonatePrice = "Rs." + string.Format("{0:0.00}", DonatePrice);
            }
        }

        /// <summary>
        /// Builds a single-entry payment list from the current total and navigates to card
        /// selection as a donation under the Utility category. A zero total shows a validation
        /// alert instead.
        /// </summary>
        async Task PayMethod()
        {
            /*prevent multiple button press*/
            if (wasPressedPay) return;
            wasPressedPay = true;

            try
            {
                // A total of 0 means no units were added, or the unit price is 0.
                if (Total > 0)
                {
                    var items = new System.Collections.ObjectModel.ObservableCollection<MyPaymentsDetailsModel>();

                    // The amount and the total amount both carry the total, formatted to two
                    // decimals with a '.' separator, with zero fees. The card's payment mode fills
                    // the id, title and description. PhoneNumber carries the card's unit donation
                    // value.
                    items.Add(new MyPaymentsDetailsModel()
                    {
                        PaymentModeDetailsId = "",
                        PaymentModeId = DonationCardProperty.paymentModeID.ToString(),
                        PaymentCategoryId = "",
                        Amount = Total.ToString("0.00"),
                        Title = DonationCardProperty.paymentModeName,
                        PhoneNumber = DonationCardProperty.donationValue.ToString(),
                        IconSource = "",
                        Description = DonationCardProperty.paymentModeName,
                        TotalAmount = Total.ToString("0.00"),
                        ConvinienceFee = "0.00",
                        ServiceFee = "0.00"
                    });

                    SelectCardPaymentModel navigationModel = new SelectCardPaymentModel(PaymentCategory.Utility);

                    navigationModel.IsDonation = true;

                    navigationModel.UtilityData = items;

                    // The flag is still set while this navigation is awaited, so taps during it
                    // are ignored.
                    await NavigationService.NavigateToAsync<SelectCardPaymentViewModel>(navigationModel);
                }
                else
                {
                    await DialogService.ShowAlertAsync(Constants.DONETECARD_VALIDATION,
                                      Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                }
            }
            catch (Exception ex)
            {
                // Any failure, including a card that was never set, is passed to TrackError
                // instead of reaching the UI.
                TrackError(ex);
            }
            finally
            {
                // Clearing the flag here lets the button work again after success, failure or the
                // validation alert.
                wasPressedPay = false;
            }
        }


        /// <summary>
        /// Lowers the quantity by one and does nothing at zero. When it reaches zero it hides the
        /// button and shows a "Removed" popup for 200.
        /// </summary>
        async Task RemoveMethod()
        {
            if (DisplayAddQty > 0)
            {
                DisplayAddQty -= 1;
                // Setting the text runs the DisplayQuantity setter, which parses it again and
                // already updates Total, visibility and caption. The lines below repeat the same
                // result.
                DisplayQuantity = DisplayAddQty.ToString();

                Total = DonatePrice * DisplayAddQty;

                if (Total > 0)
                {
                    PayButtonText = "Pay Rs. " + string.Format("{0:0.00}", Total);
                }
                else
                {
                    PayButtonText = "Pay Now";

                    // With a unit price of 0 the total can be 0 while the quantity is still above
                    // zero. Then the caption resets but the button stays visible and no popup
                    // appears.
                    if (DisplayAddQty == 0)
                    {
                        IsPayButtonVisible = false;

                        await PopupNavigation.Instance.PushAsync(new NotificationPopup(200)
                        {
                            Message = "Removed Donation Card"
                        });
                    }
                }
            }
        }


        /// <summary>
        /// Raises the quantity by one, up to a cap of 999999 that only this command enforces. Typed
        /// text is not capped.
        /// </summary>
        async Task AddMethod()
        {
            if (DisplayAddQty >= 0 && DisplayAddQty < 999999)
            {
                // The first add from zero shows the button and awaits an "Added" popup before the
                // count changes.
                if (DisplayAddQty == 0)
                {
                    IsPayButtonVisible = true;

                    await PopupNavigation.Instance.PushAsync(new NotificationPopup(200)
                    {
                        Message = "Added Donation Card"
                    });
                }

                DisplayAddQty += 1;
                // Goes through the DisplayQuantity setter, so the typed text, the count and the
                // total stay in step.
                DisplayQuantity = DisplayAddQty.ToString();

                Total = DonatePrice * DisplayAddQty;

                // Set after the count rises, so the caption always shows the new total. For
                // example, with a price of 100, going from 1 to 2 gives "Pay Rs. 200.00".
                PayButtonText = "Pay Rs. " + string.Format("{0:0.00}", Total);
            }
        }

        /// <summary>
        /// Opens the in-app web page with the donation terms.
        /// </summary>
        async Task TermsandConditionMethod()
        {
            TandCNavData data = new TandCNavData();
            // Builds the address by adding "/donation" to the base terms address from Settings.
            data.url = Settings.TermsAndConditionsWebViewUrl + "/donation";

            await NavigationService.NavigateToAsync<ConditionWebPageViewModel>(data);
        }
    }
}
