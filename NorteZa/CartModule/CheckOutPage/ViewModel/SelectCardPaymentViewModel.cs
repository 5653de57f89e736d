/*
 * Shows the amount to pay, lets the user choose Visa or Master and a currency, and on Pay prepares
 * a PaymentRequestModel for the card details page. PreInitializeParameters keeps the navigation
 * model and works out TotalAmount from it. It also fills the currency list with a single checked
 * entry. ExecutePay builds the shared payment object, then branches on the category. For Utility,
 * the bills are turned into a payment batch. Every other category goes through
 * CheckoutOrderBuilder and PlaceMyOrder, and server item errors go back through the cart's
 * validation callback. On success the order or batch number travels in the payment object.
 * ReadOrderNo accepts the checkout result in both of its forms.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Card type and currency choice before the card details. For a cart it places the order
    /// (order-service/checkout, payment method "Card") and hands the order number on; for utility
    /// bills and donations it hands the amount on. The next page is CardDetailsViewModel with an
    /// AfterCheckoutNavigationModel.
    /// </summary>
    public class SelectCardPaymentViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        private SelectCardPaymentModel navData;
        /// <summary>
        /// Visa is preselected, so IsVisaChecked is true before any tap.
        /// </summary>
        private PublicEnums.CreditCardType _cardType = PublicEnums.CreditCardType.Visa;
        private ObservableCollection<CurrencyModel> _currencyList = new ObservableCollection<CurrencyModel>();
        private double _totalAmount;
        private bool wasPressed;

        public SelectCardPaymentViewModel(IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _cartItemsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _cartItemsRepository;
            // The tapped currency arrives as the command parameter.
            ICheckChangedCommand = new Command<CurrencyModel>(currency => SelectCurrency(currency));
            ICommandVisaTapped = new Command(() => CardType = PublicEnums.CreditCardType.Visa);
            ICommandMasterTapped = new Command(() => CardType = PublicEnums.CreditCardType.Master);
            ICommandPay = new Command(async () => await ExecutePay());
        }

        #region Properties

        public ICommand ICheckChangedCommand { get; set; }
        public ICommand ICommandVisaTapped { get; set; }
        public ICommand ICommandMasterTapped { get; set; }
        public ICommand ICommandPay { get; set; }

        public PublicEnums.CreditCardType CardType
        {
            get { return _cardType; }
            set
            {
                _cardType = value;
                OnPropertyChanged();
                // Both check flags derive from CardType, so both are raised and the two options
                // always switch together.
                OnPropertyChanged(nameof(IsVisaChecked));
                OnPropertyChanged(nameof(IsMasterChecked));
            }
        }

        public bool IsVisaChecked => CardType == PublicEnums.CreditCardType.Visa;
        public bool IsMasterChecked => CardType == PublicEnums.CreditCardType.Master;

        public ObservableCollection<CurrencyModel> CurrencyList
        {
            get { return _currencyList; }
            set { _currencyList = value; OnPropertyChanged(); }
        }

        /// <summary>
        /// Worked out on every read. It is null when no entry is checked.
        /// </summary>
        public CurrencyModel SelectedCurrency => CurrencyList.FirstOrDefault(c => c.IsCheckedCurrency);

        public double TotalAmount
        {
            get { return _totalAmount; }
            set { _totalAmount = value; OnPropertyChanged(); OnPropertyChanged(nameof(TotalAmountText)); }
        }

        /// <summary>
        /// A TotalAmount of 1234.5 shows as the default currency followed by "1,234.50", with
        /// invariant grouping whatever the device culture is.
        /// </summary>
        public string TotalAmountText => Settings.DefaultCurrency + " " + TotalAmount.ToString("N2", CultureInfo.InvariantCulture);

        #endregion

        public override Task PreInitializeParameters(object navigationData)
        {
            navData = navigationData as SelectCardPaymentModel;
            // Utility bills are summed from their TotalAmount texts, and a text that does not
            // parse counts as 0: "100.50" and "x" give 100.5. A null bill list gives 0. Every
            // category except Utility takes the cart branch, where for example a total of 5000
            // with 1500 redeemed gives 3500. A null navData gives 0.
            if (navData?.PaymentCategory == PaymentCategory.Utility)
            {
                TotalAmount = navData.UtilityData?.Sum(p => double.TryParse(p.TotalAmount, NumberStyles.Any, CultureInfo.InvariantCulture, out var v) ? v : 0) ?? 0;
            }
            else
            {
                // Points redeemed on the Nexus page pay that part of the order.
                TotalAmount = (navData?.CartData?.Total ?? 0) - (navData?.IsNexusRedemOption == true ? navData.NexusAmount : 0);
            }
            // Prices are in the shop's own currency; it is the only one offered.
            var local = new CurrencyModel { currencyName = "LKR", rate = 1, isDefault = true, jeP_T_CurrencyId = "LKR" };
            // Checking the only entry makes SelectedCurrency non-null from the start.
            local.IsCheckedCurrency = true;
            CurrencyList = new ObservableCollection<CurrencyModel> { local };
            return Task.CompletedTask;
        }

        private void SelectCurrency(CurrencyModel currency)
        {
            // Taps on a null or disabled currency change nothing.
            if (currency == null || !currency.IsEnabledCurrency)
            {
                return;
            }
            foreach (var item in CurrencyList)
            {
                // The comparison is by reference, so exactly the tapped entry ends up checked.
                item.IsCheckedCurrency = item == currency;
            }
            // SelectedCurrency is computed, so its change has to be raised here by hand.
            OnPropertyChanged(nameof(SelectedCurrency));
        }

        public async Task BackClicked()
        {
            await NavigationService.PopAsync();
        }

        private async Task ExecutePay()
        {
            // Pay does nothing while a previous Pay is running, or when the page got no
            // SelectCardPaymentModel.
            if (wasPressed || navData == null)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // Falls back to the first entry when none is checked.
                var currency = SelectedCurrency ?? CurrencyList.FirstOrDefault();
                // Built once for both branches. Only orderNo is filled in later, from the batch or
                // checkout result. The transaction time is local time without an offset.
                var payment = new PaymentRequestModel
                {
                    paymentCard = CardType.ToString(),
                    payment = new CybersourceResponse
                    {
                        amount = TotalAmount,
                        currency = currency?.currencyName,
                        CurrencyRate = currency?.rate ?? 1,
                        RedeemType = new RedeemType(),
                        IsDonationCard = navData.IsDonation,
                        transactionDate = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)
                    }
                };
                if (navData.PaymentCategory == PaymentCategory.Utility)
                {
                    // The bills become a payment batch first; its number is what the payment confirms.
                    DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                    // Each bill becomes one payment item. Texts that do not parse become 0 rather
                    // than stopping the request.
                    var utilityResponse = await ApiManager.UtilityPaymentCheckout(new UtilityModule.Model.UtilityPaymentCheckoutRequest
                    {
                        paymentItems = navData.UtilityData.Select(p => new UtilityModule.Model.UtilityPaymentPaymentItemModel
                        {
                            paymentModeId = int.TryParse(p.PaymentModeId, out var modeId) ? modeId : 0,
                            amount = double.TryParse(p.Amount, NumberStyles.Any, CultureInfo.InvariantCulture, out var amount) ? amount : 0,
                            accountNumber = p.PhoneNumber,
                            cardCommision = double.TryParse(p.ConvinienceFee, NumberStyles.Any, CultureInfo.InvariantCulture, out var card) ? card : 0,
                            serviceCommission = double.TryParse(p.ServiceFee, NumberStyles.Any, CultureInfo.InvariantCulture, out var service) ? service : 0
                        }).ToList(),
                        clientId = Constants.CLIENT_ID,
                        deviceId = Constants.DEVICE_ID,
                        deviceType = Constants.DEVICE_TYPE,
                        CurrencyCode = currency?.currencyName,
                        CurrencyRate = currency?.rate ?? 1,
                        IsDonation = navData.IsDonation
                    });
                    // The loading dialog closes before any alert or navigation. If the call
                    // throws, the catch block closes it.
                    DialogService.HideLoading();
                    // A non-success HTTP status skips deserializing, so the result is null and the
                    // generic message below is shown.
                    var utilityResult = utilityResponse.IsSuccessStatusCode ? await ApiResponseDeserializer.GetResponseDeserialized<UtilityModule.Model.UtilityPaymentCheckoutResponseModel>(utilityResponse) : null;
                    // On failure the first server error description is shown, or the fallback
                    // text, and the user stays on this page.
                    if (utilityResult?.isSuccess != true)
                    {
                        await DialogService.ShowAlertAsync(utilityResult?.error?.FirstOrDefault()?.description ?? "The payment could not be started. Please try again.", "Message", "OK");
                        return;
                    }
                    // The batch number returned by the server goes on as the order number for the
                    // card payment.
                    payment.orderNo = utilityResult.result;
                    await NavigationService.NavigateToAsync<CardDetailsViewModel>(new AfterCheckoutNavigationModel(CheckoutType.Utility) { CheckoutNavData = payment });
                    return;
                }

                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                // The builder sets the default currency and a rate of 1. The following lines
                // replace these with the selected currency and also pass the points redemption
                // details with the order.
                var request = await CheckoutOrderBuilder.BuildAsync(CartItemsRepository, WeightCalService, navData.CartData, "Card");
                request.CurrencyCode = currency?.currencyName;
                request.CurrencyRate = currency?.rate ?? 1;
                request.isSave = false;
                request.IsNexusRedeemPayment = navData.IsNexusRedemOption;
                request.nexusAmount = navData.NexusAmount;
                request.NexusReferenceId = navData.TrxReferance;
                var response = await ApiManager.PlaceMyOrder(request);
                DialogService.HideLoading();
                // A failed HTTP status shows a generic alert and stays on the page. The loading
                // dialog is already closed.
                if (!response.IsSuccessStatusCode)
                {
                    await DialogService.ShowAlertAsync("The order could not be placed. Please try again.", "Message", "OK");
                    return;
                }
                var result = await ApiResponseDeserializer.GetResponseDeserialized<CheckoutResponse>(response);
                // On success the order number is read with ReadOrderNo. This path does not clear
                // the cart.
                if (result.isSuccess)
                {
                    payment.orderNo = ReadOrderNo(result.Result);
                    await NavigationService.NavigateToAsync<CardDetailsViewModel>(new AfterCheckoutNavigationModel(CheckoutType.CartCheckout) { CheckoutNavData = payment });
                }
                else if (result.ItemError != null && result.ItemError.Count > 0 && navData.CartData?.CartValidationCallback != null)
                {
                    // Items that can no longer be sold go back to the cart page to be shown.
                    await navData.CartData.CartValidationCallback(result.ItemError, result.Promotions, true);
                }
                else
                {
                    // Shows the server's error message when there are no item errors or no
                    // callback is set.
                    await DialogService.ShowAlertAsync(result.Error?.Message, "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                // Closes the loading dialog if either network call or the builder threw while it
                // was showing.
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                // Cleared on every path, so a failed attempt can be retried.
                wasPressed = false;
            }
        }

        /// <summary>
        /// The checkout result is either the order number itself or a JSON object with orderId.
        /// </summary>
        public static string ReadOrderNo(string result)
        {
            // Leading whitespace is allowed before the brace. "ORD123" comes back unchanged, while
            // a JSON object with orderId "55" gives "55". Null or empty input is returned as it
            // is.
            if (!string.IsNullOrEmpty(result) && result.TrimStart().StartsWith("{"))
            {
                return JsonConvert.DeserializeObject<CheckoutResponseResultAttributes>(result)?.orderId;
            }
            return result;
        }
    }
}
