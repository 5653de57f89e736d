/*
 * Runs the step where a customer redeems loyalty points against a cart total. Initialize receives
 * a SelectCardPaymentModel, fills the display fields with a default value, and for registered
 * customers fills in the phone number and calls VerifyMobileNo. VerifyMobileNo checks the number,
 * calls ApiManager.GetNexusData, and stores the balance, customer id and store code, which later
 * steps read. SubmitCommand runs SubmitNexusRedemption, then NexusOTPVerification, then a popup
 * whose callback, PerformRedemption, builds RedemptionData and navigates to NexusOTPViewModel.
 * ReturnCommand removes the pages of the current delivery flow and reopens the shopping cart.
 */
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.NexusModule.NexusRedemption.Model;
using NorteZa.NexusModule.NexusRedemption.View;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRedemption;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.ShopingCart.View;
using NorteZa.ShopingCart.ViewModel;
using NorteZa.Utills;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using System.Text.RegularExpressions;
using NorteZa.CartModule.CheckOutPage.View;
using UXDivers.Artina.Shared;
using NorteZa.CartModule.DateTimeSelection.View;
using NorteZa.CartModule.RefundOptionPage.View;
using NorteZa.CartModule.ContactlessDelivery.View;
using NorteZa.CartModule.ContactlessDelivery.ViewModel;

namespace NorteZa.NexusModule.NexusRedemption.ViewModel
{
    public class NexusRedemptionViewModel : BaseViewModel
    {
        /// <summary>
        /// The API response deserializer
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        #region Variables

        private string _subtotal;
        private string _total;
        private string _nexusPoints;
        private string _custChangeMoney;
        /// <summary>
        /// Balance from the last successful verification. Zero stands for "no verified balance",
        /// and both submit checks stop with the no-points alert while it is zero.
        /// </summary>
        private double _avaiablePoints = 0;
        /// <summary>
        /// Amount the customer wants to redeem. It is compared with the balance and the subtotal,
        /// and each verification resets it to 0.
        /// </summary>
        private double _redemptionAmount = 0;
        private string _mobileNo = string.Empty;
        /// <summary>
        /// True while the number can still be typed. A successful verification sets it false and a
        /// failed one sets it true again.
        /// </summary>
        private bool _isEntryActive;
        /// <summary>
        /// Guard against re-entry for SubmitNexusRedemption. The command runs asynchronously, so a
        /// second tap while the first is still awaiting returns at once. The finally block clears
        /// it.
        /// </summary>
        private bool wasPressed;

        #endregion

        #region Properties
        /// <summary>
        /// Set in Initialize. PerformRedemption reads CartData.Total from it and forwards the whole
        /// object as CardPaymentModel.
        /// </summary>
        public SelectCardPaymentModel NavigationParams { get; set; }

        public ICommand VerifyCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand ReturnCommand { get; set; }
        public bool IsEntryActive
        {
            get { return _isEntryActive; }
            set
            {
                _isEntryActive = value;
                OnPropertyChanged(nameof(IsEntryActive));
            }
        }
        public string ShowNexusPoints
        {
            get { return _nexusPoints; }
            set
            {
                _nexusPoints = value;
                OnPropertyChanged(nameof(ShowNexusPoints));
            }
        }
        public string ShowChangeMoney
        {
            get { return _custChangeMoney; }
            set
            {
                _custChangeMoney = value;
                OnPropertyChanged(nameof(ShowChangeMoney));
            }
        }
        public string ShowSubtotalPoints
        {
            get { return _subtotal; }
            set
            {
                _subtotal = value;
                OnPropertyChanged(nameof(ShowSubtotalPoints));
            }
        }
        public double GetAvaiablePoints
        {
            get { return _avaiablePoints; }
            set
            {
                _avaiablePoints = value;
                OnPropertyChanged(nameof(GetAvaiablePoints));
            }
        }
        public double GetRedemptionAmount
        {
            get { return _redemptionAmount; }
            set
            {
                _redemptionAmount = value;
                OnPropertyChanged(nameof(GetRedemptionAmount));
            }
        }
        public string GetMobileNo
        {
            get { return _mobileNo; }
            set
            {
                _mobileNo = value;
                OnPropertyChanged(nameof(GetMobileNo));
            }
        }
        public string ShowTotalPoints
        {
            get { return _total; }
            set
            {
                _total = value;
                OnPropertyChanged(nameof(ShowTotalPoints));
            }
        }
        /// <summary>
        /// Filled from a successful verification response and copied into RedemptionData by
        /// PerformRedemption.
        /// </summary>
        public string CustomerId { get; set; }
        public string StoreCode { get; set; }

        #endregion

        /// <summary>
        /// The verify and submit commands wrap the async methods in async lambdas, so a tap returns
        /// before the work finishes. ReturnCommand binds the async void method directly.
        /// </summary>
        public NexusRedemptionViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            VerifyCommand = new Command(async () => await VerifyMobileNo());
            SubmitCommand = new Command(async () => await SubmitNexusRedemption());
            ReturnCommand = new Command(ReturnToCheckout);
        }
        /// <summary>
        /// The subtotal is kept as the string form of the cart total, and NexusOTPVerification and
        /// PerformRedemption parse it back with double.Parse for their comparisons. Any exception
        /// here, including a failed cast, goes to TrackError.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    NavigationParams = navigationData as SelectCardPaymentModel;
                    ShowSubtotalPoints = NavigationParams.CartData.Total.ToString();
                    ShowTotalPoints = Constants.NexusRedemption_DefultValue;
                    ShowNexusPoints = Constants.NexusRedemption_DefultValue;
                    ShowChangeMoney = Constants.NexusRedemption_DefultValue;
                    IsEntryActive = true;
                }

                // if nexus is registered, auto get phone number and remove input field
                if (Settings.RegisteredWithNexus)
                {
                    // A "0" is put in front of the stored number so it can meet the ten-digit
                    // pattern; for example "123456789" becomes "0123456789". An empty stored
                    // number gives "", which fails IsMobileNumberValid and shows the
                    // invalid-number alert.
                    GetMobileNo = !string.IsNullOrEmpty(Settings.PhoneNumber) ? "0" + Settings.PhoneNumber : "";
                    await VerifyMobileNo();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        private async Task SubmitNexusRedemption()
        {
            // Returning early keeps the redemption flow from starting twice while an earlier run
            // is still awaiting a dialog or popup.
            if (wasPressed) { return; }

            wasPressed = true;
            try
            {
                // These checks are repeated in NexusOTPVerification, which therefore gives the
                // same alerts when it is reached by this path.
                double redeem_amount = GetRedemptionAmount;
                if (_avaiablePoints != 0)
                {
                    if (redeem_amount != 0)
                    {
                        await NexusOTPVerification();
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(Constants.NexusRedemption_REDEMPTAMOUNT, "Message", "OK");
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync(Constants.NexusRedemption_NOPOINTS, "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally 
            {
                wasPressed = false;
            }
        }
        /// <summary>
        /// Removes this page, the page in front of it for the active flow, and the shopping cart
        /// page, then opens the cart view model again. Pickup removes the click-and-collect
        /// checkout page. Contactless delivery removes the time selection and contactless option
        /// pages. Other delivery removes the refund option page. It is async void, so its own catch
        /// handles every failure.
        /// </summary>
        private async void ReturnToCheckout()
        {
            try
            {
                // String.Equals here is ordinal and case-sensitive, so only the exact value
                // "Pickup" chooses this branch.
                if (Settings.deliveryOptionFlag.Equals("Pickup"))
                {
                    await NavigationService.RemovePageFromNavigationStack(typeof(NexusRedemptionPage));

                    await NavigationService.RemovePageFromNavigationStack(typeof(CheckoutClickNCollectPage));
                    await NavigationService.RemovePageFromNavigationStack(typeof(ShoppingCartPage));

                    await NavigationService.NavigateToSpecificPage(typeof(ShoppingCartViewModel), typeof(ShoppingCartViewModel));
                }
                else if (Settings.EnableContactlessDelivery)
                {
                    await NavigationService.RemovePageFromNavigationStack(typeof(NexusRedemptionPage));

                    await NavigationService.RemovePageFromNavigationStack(typeof(DeliveryTimeSelectionPage));
                    await NavigationService.RemovePageFromNavigationStack(typeof(ContactlessDeliveryOptionPage));
                    await NavigationService.RemovePageFromNavigationStack(typeof(ShoppingCartPage));

                    await NavigationService.NavigateToSpecificPage(typeof(ShoppingCartViewModel), typeof(ShoppingCartViewModel));
                }
                else
                {
                    await NavigationService.RemovePageFromNavigationStack(typeof(NexusRedemptionPage));

                    await NavigationService.RemovePageFromNavigationStack(typeof(RefundOptionDeliveryPage));
                    await NavigationService.RemovePageFromNavigationStack(typeof(ShoppingCartPage));

                    await NavigationService.NavigateToSpecificPage(typeof(ShoppingCartViewModel), typeof(ShoppingCartViewModel));
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        private async Task NexusOTPVerification()
        {
            try
            {
                double redeem_amount = GetRedemptionAmount;
                if (_avaiablePoints != 0)
                {
                    if (redeem_amount != 0)
                    {
                        // An amount is accepted when 0 < amount <= balance and amount <= subtotal.
                        // Example with balance 50 and subtotal 30: 30 opens the popup; 40 is above
                        // the subtotal only and shows the OVER alert; 60 is above both and shows
                        // OVERREDEEM with "50.00". With balance 20 and subtotal 30, an amount of
                        // 25 is above the balance but not the subtotal, so it falls through to
                        // VALIDAMOUNT.
                        if(redeem_amount <= _avaiablePoints && redeem_amount > 0 && redeem_amount<=double.Parse(ShowSubtotalPoints))
                        {
                            // The popup receives PerformRedemption as a callback and decides when
                            // to call it.
                            await PopupNavigation.Instance.PushAsync(new NexusRedemptionInfo(PerformRedemption));
                        }
                        else
                        {
                            if (redeem_amount > double.Parse(ShowSubtotalPoints))
                            {
                                if (redeem_amount > _avaiablePoints)
                                {
                                    // The "{0:0.00}" format always shows two decimals, so 50
                                    // becomes "50.00" and 12.345 becomes "12.35".
                                    await DialogService.ShowAlertAsync(Constants.NexusRedemption_OVERREDEEM+" "+ string.Format("{0:0.00}", _avaiablePoints), "Message", "OK");
                                }
                                else
                                {
                                    await DialogService.ShowAlertAsync(Constants.NexusRedemption_OVER, "Message", "OK");
                                }
                            }
                            else
                            {
                                await DialogService.ShowAlertAsync(Constants.NexusRedemption_VALIDAMOUNT, "Message", "OK");
                            }
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(Constants.NexusRedemption_REDEMPTAMOUNT, "Message", "OK");
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync(Constants.NexusRedemption_NOPOINTS, "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Called from the redemption popup. The transaction amount is the cart total, while the
        /// points redeemed is the amount entered. It is async void with no catch, so errors here
        /// are not routed to TrackError.
        /// </summary>
        private async void PerformRedemption()
        {
            RedemptionData _data = new RedemptionData();

            _data.custMobileNo = GetMobileNo;
            _data.CustomerId = CustomerId;
            _data.StoreCode = StoreCode;
            _data.trxAmount = NavigationParams.CartData.Total;
            _data.TrxPointsRedeemed = _redemptionAmount;
            _data.CardPaymentModel = NavigationParams;

            // Full redemption is detected by exact double equality with the parsed subtotal. In
            // that case the user must confirm that refunds come back as points. Pressing Cancel
            // stays on this page, and a partial redemption goes straight to the OTP page.
            if (_redemptionAmount == double.Parse(ShowSubtotalPoints))
            {
                if (await DialogService.ShowConfirmAsync("As you have opted to pay using Nexus points, refunds if any, will be added as Nexus points, which can be redeemed in your next transaction.", "Nexus Full Redemption", "Ok", "Cancel"))
                    await NavigationService.NavigateToAsync<NexusOTPViewModel>(_data);
            }
            else
            {
                await NavigationService.NavigateToAsync<NexusOTPViewModel>(_data);
            }

        }
        /// <summary>
        /// Looks up the points account for the entered number and refreshes every display field
        /// from the result.
        /// </summary>
        private async Task VerifyMobileNo()
        {
            try
            {
                GetNexusDataRequestModel _requestModel = new GetNexusDataRequestModel();
                _requestModel.clientId = Constants.CLIENT_ID;
                _requestModel.deviceId = Constants.DEVICE_ID;
                _requestModel.deviceType = Device.RuntimePlatform;
                _requestModel.AppInfo = AppInfo.Version.ToString();

                _requestModel.NexusNo = GetMobileNo;

                // Pickup orders send the outlet id with an empty address id. Delivery orders send
                // the address id with an empty store id.
                if (Settings.pickupFlag)
                {
                    _requestModel.DeliveryAddressId = "";
                    _requestModel.StoreId = Settings.outletIdFlag;
                }
                else
                {
                    _requestModel.DeliveryAddressId = Settings.deliveryAddressIdFlag;
                    _requestModel.StoreId = "";

                }
                // check for valid mobile number
                if (!IsMobileNumberValid(GetMobileNo))
                {
                    DialogService.HideLoading();
                    await DialogService.ShowAlertAsync(Constants.NexusRedemption_VALIDMOBIL, "Message", "OK");
                    return;
                }

                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                string RequestBody = JsonConvert.SerializeObject(_requestModel);
                var res = await ApiManager.GetNexusData(_requestModel);

                // A non-success HTTP status only hides the indicator; it shows no alert and leaves
                // the previous values and entry state as they were.
                if (res.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var data = await ApiResponseDeserializer.GetResponseDeserialized<GetNexusDataResponceModel>(res);

                    if (data.isSuccess)
                    {
                        // Resetting the amount keeps a value typed against an earlier balance from
                        // being submitted against the new one.
                        GetRedemptionAmount = 0;
                        GetAvaiablePoints = data.result.custBalPoints;
                        // A zero is shown as the default constant instead of "0", the same as the
                        // initial state.
                        ShowNexusPoints = data.result.nexusPoints != 0 ? data.result.nexusPoints.ToString() : Constants.NexusRedemption_DefultValue;
                        ShowChangeMoney = data.result.custChangeMoney.ToString();
                        ShowTotalPoints = data.result.custBalPoints != 0 ? data.result.custBalPoints.ToString() : Constants.NexusRedemption_DefultValue;
                        // Locks the number entry after a successful lookup, so the balance shown
                        // belongs to the number that was verified.
                        IsEntryActive = false;
                        CustomerId = data.result.customerId;
                        StoreCode = data.result.storeCode;
                    }
                    else
                    {
                        // A failed lookup shows the server message, clears the balance and amount,
                        // and reopens the entry so another number can be tried.
                        await DialogService.ShowAlertAsync(data.error.Message.ToString(), "Message", "OK");
                        GetAvaiablePoints = 0;
                        GetRedemptionAmount = 0;
                        ShowTotalPoints = Constants.NexusRedemption_DefultValue;
                        ShowNexusPoints = Constants.NexusRedemption_DefultValue;
                        ShowChangeMoney = Constants.NexusRedemption_DefultValue;
                        IsEntryActive = true;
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
        /// <summary>
        /// Accepts exactly ten ASCII digits with nothing around them; IgnoreCase has no effect on
        /// digits. Null input makes Regex.Match throw, and that exception is tracked and rethrown
        /// to the caller. In VerifyMobileNo the caller's catch then hides the loading indicator.
        /// </summary>
        public bool IsMobileNumberValid(string input)
        {
            try
            {
                string pattern = @"^[0-9]{10}$";
                return Regex.Match(input, pattern, RegexOptions.IgnoreCase).Success;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }
    }
}
