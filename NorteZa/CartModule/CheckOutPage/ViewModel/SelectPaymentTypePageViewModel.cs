/*
 * Lets the user choose between card and cash payment and act on that choice.
 * PreInitializeParameters accepts either a SelectCardPaymentModel or a bare
 * CartAmountSummaryModel, which it wraps in a Cart-category model. SetCard keeps the two flags
 * opposite, and ButtonString follows them. Continue hands the same navigation object to the card
 * page. For cash, it builds and sends the checkout request itself. On success it removes the cart
 * records and opens the thank-you page. Server item errors go back through the cart's validation
 * callback.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Card or cash on delivery. Card goes on to the card payment page; cash places the order at
    /// once (order-service/checkout, payment method "Cash"), empties the cart and shows the
    /// thank-you page.
    /// </summary>
    public class SelectPaymentTypePageViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        private SelectCardPaymentModel navData;
        /// <summary>
        /// Card starts checked and cash unchecked. SetCard keeps the pair opposite from then on.
        /// </summary>
        private bool _isCheckedCard = true;
        private bool _isCheckedCash;
        private bool wasPressed;

        public SelectPaymentTypePageViewModel(IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _cartItemsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _cartItemsRepository;
            // The page's two option commands keep the names of the delivery page it was made from:
            // the first is cash, the second card.
            ICommand_CheckedDelivary = new Command(() => SetCard(false));
            ICommand_CheckedStorePickup = new Command(() => SetCard(true));
            ICommandContinue = new Command(async () => await ExecuteContinue());
        }

        public ICommand ICommand_CheckedDelivary { get; set; }
        public ICommand ICommand_CheckedStorePickup { get; set; }
        public ICommand ICommandContinue { get; set; }

        public bool IsCheckedCard
        {
            get { return _isCheckedCard; }
            // ButtonString depends on the cash flag, so both setters raise it.
            set { _isCheckedCard = value; OnPropertyChanged(); OnPropertyChanged(nameof(ButtonString)); }
        }

        public bool IsCheckedCash
        {
            get { return _isCheckedCash; }
            set { _isCheckedCash = value; OnPropertyChanged(); OnPropertyChanged(nameof(ButtonString)); }
        }

        public string ButtonString => IsCheckedCash ? "PLACE ORDER" : "CONTINUE";

        public override Task PreInitializeParameters(object navigationData)
        {
            navData = navigationData as SelectCardPaymentModel;
            // Lets callers pass the cart summary directly. Without either type, navData stays null
            // and Continue does nothing.
            if (navData == null && navigationData is CartAmountSummaryModel amounts)
            {
                navData = new SelectCardPaymentModel(PaymentCategory.Cart) { CartData = amounts };
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Sets both flags in one call, so exactly one option is checked at a time.
        /// </summary>
        void SetCard(bool card)
        {
            IsCheckedCard = card;
            IsCheckedCash = !card;
        }

        private async Task ExecuteContinue()
        {
            // Ignores taps while a previous Continue is running, and when there is no navigation
            // data.
            if (wasPressed || navData == null)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // The card page reads this same object in its PreInitializeParameters.
                if (IsCheckedCard)
                {
                    await NavigationService.NavigateToAsync<SelectCardPaymentViewModel>(navData);
                    return;
                }
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                // The cash order keeps the builder's default currency and rate of 1, and sends no
                // points redemption fields.
                var request = await CheckoutOrderBuilder.BuildAsync(CartItemsRepository, WeightCalService, navData.CartData, "Cash");
                var response = await ApiManager.PlaceMyOrder(request);
                DialogService.HideLoading();
                // A failed HTTP status leaves the cart untouched, so the order can be tried again.
                if (!response.IsSuccessStatusCode)
                {
                    await DialogService.ShowAlertAsync("The order could not be placed. Please try again.", "Message", "OK");
                    return;
                }
                var result = await ApiResponseDeserializer.GetResponseDeserialized<CheckoutResponse>(response);
                if (result.isSuccess)
                {
                    // The cart records are removed only after the server reports success, and
                    // before the thank-you page opens.
                    await CartItemsRepository.RemoveRecord(null);
                    // Without navigation data the thank-you page shows the cash view.
                    await NavigationService.NavigateToAsync<AfterCheckoutThankYouPageViewModel>(null);
                }
                else if (result.ItemError != null && result.ItemError.Count > 0 && navData.CartData?.CartValidationCallback != null)
                {
                    // The item errors and promotions go back to the cart page through its
                    // callback. No alert is shown here.
                    await navData.CartData.CartValidationCallback(result.ItemError, result.Promotions, true);
                }
                else
                {
                    await DialogService.ShowAlertAsync(result.Error?.Message, "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                // Closes the loading dialog if the builder or a network call threw while it was
                // showing.
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                // Cleared on every path, so Continue can be tapped again after a failure.
                wasPressed = false;
            }
        }
    }
}
