/*
 * Drives the page shown after checkout. Initialize takes the navigation model, copies its payment
 * request into paymentRequest, sets the order number and which payment panel shows, and then
 * submits the payment to the server. Cart checkouts go through paymentConfirmationAsync, which
 * hands redeem payments on to NexusPaymentConfirmationAsync, while utility checkouts go through
 * UtilityMakePayment, which reshapes the request first. Each submit path clears its local
 * repository only when the server reports success, and shows an alert when a success status
 * carries a declined or failed result. Description4 is shared state: Initialize sets it for
 * utility payments, and the orders command reads it to pick the destination page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.Utills;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.ViewModel;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    public class AfterCheckoutThankYouPageViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;
        /// <summary>
        /// Kept from Initialize. Its CheckoutNavData is also copied into paymentRequest, which the
        /// payment methods read.
        /// </summary>
        private AfterCheckoutNavigationModel NavData;
        /// <summary>
        /// All three payment methods dereference its payment without a null check. Initialize must
        /// therefore have set it from navigation data before any of them runs; a null here throws
        /// inside their try blocks and is only tracked.
        /// </summary>
        public PaymentRequestModel paymentRequest { get; set; }

        public AfterCheckoutThankYouPageViewModel(IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository, IViewModelRepositoryService<MyPaymentsRepositoryService> _MyPaymentsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _CartItemsRepository;
            MyPaymentsRepository = _MyPaymentsRepository;
            // Both commands wrap the private navigation methods and are created once, so bindings
            // have them from construction.
            ICommandOrdersPageTapped = new Command(() => NavigateToOrdersPage());
            ICommandHomeTapped = new Command(() => NavigateToHomePage());
        }

        public override Task OnAppearing()
        {
            return base.OnAppearing();
        }

        /// <summary>
        /// Expects an AfterCheckoutNavigationModel; any other non-null type fails the cast and is
        /// only tracked by the catch. At most one submit runs per call, chosen by
        /// CurrentCheckoutType. A type that is neither CartCheckout nor Utility sets the panels but
        /// submits nothing and leaves the label null.
        /// </summary>
        public override async Task Initialize(Object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    NavData = (AfterCheckoutNavigationModel)navigationData;

                    // CheckoutNavData can be null; without it no server call is made and the
                    // decline message is shown instead.
                    if (NavData != null && NavData.CheckoutNavData != null)
                    {
                        paymentRequest = NavData.CheckoutNavData;
                        OrderNo = NavData.CheckoutNavData?.orderNo;
                        IsDonationCard = NavData.CheckoutNavData.payment.IsDonationCard;
                    }
                    // The card panel shows unless this is a donation card, and cash is forced off.
                    // For example, IsDonationCard true hides both panels.
                    IsCardPaymentVisible = !IsDonationCard;
                    IsCashPaymentVisible = false;

                    if (NavData.CheckoutNavData == null)
                    {
                        await DialogService.ShowAlertAsync(Constants.PAYMENT_DECLINE_MESSAGE, "Message", "OK");
                    }
                    else if (NavData.CurrentCheckoutType == CheckoutType.CartCheckout)
                    {
                        // Set before awaiting the submit, so the label is in place even if the
                        // payment fails; Description4 keeps its default "Orders" for cart
                        // checkouts.
                        OrderOrTransactionNoLabel = "Order No. ";
                        await paymentConfirmationAsync();
                    }
                    else if (NavData.CurrentCheckoutType == CheckoutType.Utility)
                    {
                        // Description4 doubles as the flag NavigateToOrdersPage checks, so
                        // changing this text changes where the orders button goes.
                        OrderOrTransactionNoLabel = "Transaction No. ";
                        Description4 = "Transaction";
                        await UtilityMakePayment();
                    }
                }
                else
                {
                    // With no navigation data, nothing is submitted. IsDonationCard is still false
                    // unless it was set from outside, so the cash panel normally shows.
                    IsCardPaymentVisible = false;
                    IsCashPaymentVisible = !IsDonationCard;
                }
            }

            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        #region Properties
        /// <summary>
        /// Both visibility flags are set together in Initialize and raise change notifications, so
        /// the page updates after the asynchronous setup.
        /// </summary>
        private bool _isCashPaymentVisible;
        public bool IsCashPaymentVisible
        {
            get
            { return _isCashPaymentVisible; }
            set
            {
                _isCashPaymentVisible = value;
                OnPropertyChanged(nameof(IsCashPaymentVisible));
            }
        }

        private bool _isCardPaymentVisible;
        public bool IsCardPaymentVisible
        {
            get
            { return _isCardPaymentVisible; }
            set
            {
                _isCardPaymentVisible = value;
                OnPropertyChanged(nameof(IsCardPaymentVisible));
            }
        }

        /// <summary>
        /// Fixed texts the page binds to. These auto-properties raise no change notification, so
        /// assigning them after binding would not refresh the view.
        /// </summary>
        public string Header { get; set; } = "Thank You!";
        public string Description1 { get; set; } = "Your transaction is ";
        public string Description2 { get; set; } = "successful";
        public string Description3 { get; set; } = ". You can track your order from the ";
        /// <summary>
        /// Defaults to "Orders". The orders command compares this value with "Transaction", so that
        /// text must match what Initialize sets for utility payments.
        /// </summary>
        private string _description4 = "Orders";
        public string Description4
        {
            get
            { return _description4; }
            set
            {
                _description4 = value;
                OnPropertyChanged(nameof(Description4));
            }
        }
        public string Description5 { get; set; } = " Page.";

        /// <summary>
        /// A second success sentence split into pieces, like Description1 to Description5. None of
        /// these properties is changed in this class.
        /// </summary>
        public string Description6 { get; set; } = "Your order was placed ";
        public string Description7 { get; set; } = "successfully";
        public string Description8 { get; set; } = ". You can track your order from the ";
        public string Description9 { get; set; } = "Orders";
        public string Description10 { get; set; } = " Page.";

        /// <summary>
        /// Fixed donation texts. Which of these texts the page shows depends on IsDonationCard,
        /// which Initialize sets.
        /// </summary>
        public string DonationText1 { get; set; } = "The purchase of your donation card/s was completed successfully.";
        public string DonationText2 { get; set; } = "Thank you for your contribution towards supporting our communities and fighting hunger.";

        public string ButtonText { get; set; } = "BACK TO HOME";

        /// <summary>
        /// Filled from the payment request's orderNo. For utility payments, the same value is sent
        /// to the server as paymentBatchNo.
        /// </summary>
        private string _orderNo;
        public string OrderNo
        {
            get
            { return _orderNo; }
            set
            {
                _orderNo = value;
                OnPropertyChanged(nameof(OrderNo));
            }
        }

        /// <summary>
        /// Set to "Order No. " or "Transaction No. " before the submit. It stays null when there is
        /// no payment data or the checkout type is unknown.
        /// </summary>
        private string _orderOrTransactionLabel;
        public string OrderOrTransactionNoLabel
        {
            get
            { return _orderOrTransactionLabel; }
            set
            {
                _orderOrTransactionLabel = value;
                OnPropertyChanged(nameof(OrderOrTransactionNoLabel));
            }
        }

        /// <summary>
        /// Read from payment.IsDonationCard. It decides card panel visibility and is also copied
        /// into the utility request.
        /// </summary>
        private bool isDonationCard;
        public bool IsDonationCard
        {
            get
            { return isDonationCard; }
            set
            {
                isDonationCard = value;
                OnPropertyChanged(nameof(IsDonationCard));
            }
        }
        #endregion

        #region ICommands

        public ICommand ICommandOrdersPageTapped { get; set; }
        public ICommand ICommandHomeTapped { get; set; }
        #endregion

        #region Command Methods
        /// <summary>
        /// Async void because a Command runs it, so nothing awaits it and every failure has to be
        /// caught here.
        /// </summary>
        private async void NavigateToOrdersPage()
        {
            try
            {
                // Utility payments set Description4 to "Transaction" in Initialize and so open the
                // transaction list. Every other case opens the home page with the Orders tab name
                // as navigation data.
                if (Description4 == "Transaction")
                {
                    await NavigationService.NavigateToAsync<MyTransactionViewModel>();
                }
                else
                {
                    await NavigationService.NavigateToAsync<HomaMaincategoryViewModel>(HomeCategoryTabSwitcher.Orders.ToString());
                }
            }
            catch (Exception e)
            {
                TrackError(e);
            }

        }

        private void NavigateToHomePage()
        {
            try
            {
                NavigationService.NavigateToAsync<HomaMaincategoryViewModel>();
            }
            catch (Exception e)
            {
                TrackError(e);
            }
        }
        #endregion

        /// <summary>
        /// Shows the loading dialog, then either submits the cart payment itself or, for a redeem
        /// payment, delegates to NexusPaymentConfirmationAsync, which hides that same dialog. The
        /// catch both tracks the error and hides the dialog, so a failure never leaves it open.
        /// </summary>
        public async Task paymentConfirmationAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                // IsNexusRedeemPayment picks the path: false submits here, true delegates.
                var response = paymentRequest.payment.IsNexusRedeemPayment;
                var request = JsonConvert.SerializeObject(paymentRequest);
                if (!response)
                {
                    var responseMessage = await ApiManager.MakePayment(paymentRequest);
                    // Deserialized before the status check, but only used when the status is a
                    // success.
                    CommonResponseModel result = await ApiResponseDeserializer.GetResponseDeserialized<CommonResponseModel>(responseMessage);
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        DialogService.HideLoading();
                        // Success needs three things: a success status, isSuccess true and a
                        // non-empty result string. For example, isSuccess true with result ""
                        // still shows the decline message and keeps the cart. isSuccess false
                        // shows the server's own error message instead.
                        if (result.isSuccess)
                        {
                            if (!string.IsNullOrEmpty(result.result))
                            {
                                // RemoveRecord is called with null and the Nexus cart flag is
                                // reset only on full success. A declined payment therefore leaves
                                // both as they were.
                                await CartItemsRepository.RemoveRecord(null);
                                Settings.NexusItemAddedToCart = false;
                            }
                            else
                            {
                                await DialogService.ShowAlertAsync(Constants.PAYMENT_DECLINE_MESSAGE, "Message", "OK");
                            }
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(result.Error.Message, "Message", "OK");
                        }
                    }
                    else
                    {
                        // A non-success status only hides the dialog; no alert is shown.
                        DialogService.HideLoading();
                    }
                }
                else
                {
                    await NexusPaymentConfirmationAsync();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Does not show the loading dialog itself. It relies on paymentConfirmationAsync having
        /// shown it and hides it on every path, including the catch. The back stack is removed
        /// before the payment call, so it is gone even if that call fails.
        /// </summary>
        public async Task NexusPaymentConfirmationAsync()
        {
            try
            {
                // RedeemType.Partial selects between the two branches below. Each branch applies
                // the same success rules as paymentConfirmationAsync: status, isSuccess, then a
                // non-empty result.
                var nexusPaymentType = paymentRequest.payment.RedeemType.Partial;
                await NavigationService.RemoveBackStackAsync();
                var responseMessage = await ApiManager.MakePayment(paymentRequest);
                CommonResponseModel result = await ApiResponseDeserializer.GetResponseDeserialized<CommonResponseModel>(responseMessage);
                if (nexusPaymentType)
                {
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        DialogService.HideLoading();
                        if (result.isSuccess)
                        {
                            if (!string.IsNullOrEmpty(result.result))
                            {
                                await CartItemsRepository.RemoveRecord(null);
                                Settings.NexusItemAddedToCart = false;
                            }
                            else
                            {
                                await DialogService.ShowAlertAsync(Constants.PAYMENT_DECLINE_MESSAGE, "Message", "OK");
                            }
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(result.Error.Message, "Message", "OK");
                        }
                    }
                    else
                    {
                        DialogService.HideLoading();
                    }

                }
                else
                {
                    if (responseMessage.IsSuccessStatusCode)
                    {
                        DialogService.HideLoading();
                        if (result.isSuccess)
                        {
                            if (!string.IsNullOrEmpty(result.result))
                            {
                                await CartItemsRepository.RemoveRecord(null);
                                Settings.NexusItemAddedToCart = false;
                            }
                            else
                            {
                                await DialogService.ShowAlertAsync(Constants.PAYMENT_DECLINE_MESSAGE, "Message", "OK");
                            }
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(result.Error.Message, "Message", "OK");
                        }
                    }
                    else
                    {
                        DialogService.HideLoading();
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Copies the payment fields from paymentRequest into the utility request shape, with
        /// orderNo sent as paymentBatchNo. It then clears the payments repository when the server
        /// accepts the payment.
        /// </summary>
        public async Task UtilityMakePayment()
        {
            try
            {
                var request = new UtilityMakePaymentRequestModel
                {
                    payment = new MakePaymentPaymentModel()
                    {
                        amount = paymentRequest.payment.amount,
                        currency = paymentRequest.payment.currency,
                        paymentDecision = paymentRequest.payment.paymentDecision,
                        paymentGatewayMsg = paymentRequest.payment.paymentGatewayMsg,
                        payToken = paymentRequest.payment.payToken,
                        transactionDate = paymentRequest.payment.transactionDate,
                        transactionReference = paymentRequest.payment.transactionReference,
                        IsSave = paymentRequest.payment.IsSave,
                        IsDonationCard = paymentRequest.payment.IsDonationCard
                    },
                    paymentBatchNo = paymentRequest.orderNo,
                    paymentCard = paymentRequest.paymentCard,
                    paymentResponseObj = paymentRequest.paymentResponseObj,
                };
                // Loading is shown only after the request is built. If building throws, for
                // example on a null payment, the catch still calls HideLoading.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var req = JsonConvert.SerializeObject(request);

                var responseMessage = await ApiManager.UtilityMakePayment(request);
                if (responseMessage.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    // Here the body is read only on a success status. Success needs only
                    // isSuccess, not the non-empty result string that cart payments require.
                    MakePaymentRequestModel result = await ApiResponseDeserializer.GetResponseDeserialized<MakePaymentRequestModel>(responseMessage);
                    if (result.isSuccess)
                    {
                        // On success, the payments repository is cleared with null; the cart
                        // repository is left alone for utility payments.
                        await MyPaymentsRepository.RemoveRecord(null);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(Constants.PAYMENT_DECLINE_MESSAGE, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }
    }
}
