/*
 * Drives the refund-option step of cart checkout. Initialize receives the cart summary, then
 * loadRefundAsync fetches refund options from the reference-data API and preselects the one marked
 * default. The SelectedrefundMethod setter keeps the error flag and IsDefaultRefund in step with
 * the choice. When Next is tapped, the selection is validated and a fresh cart summary carrying
 * the chosen refund type is built. Navigation then goes to card payment or, for Nexus carts, to
 * Nexus redemption. Exceptions are reported through TrackError rather than shown, except in the
 * validation helper, which rethrows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.RefundOptionPage.Model;
using NorteZa.Helpers;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.DialogServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;

namespace NorteZa.CartModule.RefundOptionPage.ViewModel
{
    public class RefundOptionDeliveryViewModel : BaseViewModel
    {
        RefundDataResult _selectedrefundMethod;
        public RefundDataResult SelectedrefundMethod { 
            get
            {
                return _selectedrefundMethod;


            }
            set
            {
                // Assigning the current value again returns early, so no change notification or
                // flag update happens.
                if (_selectedrefundMethod ==value)
                {
                    return;
                }

                _selectedrefundMethod = value;
                OnPropertyChanged(nameof(SelectedrefundMethod));
                try
                {
                    // A null selection, such as when no option is marked default, shows the error
                    // message; a non-null one hides it and copies its default flag into
                    // IsDefaultRefund.
                    if (_selectedrefundMethod != null)
                    {
                        IsrefundMethodErrorMessageVisible = false;
                        // IsDefaultRefund becomes true only when isDefault compares equal to true;
                        // any other value clears it.
                        if (_selectedrefundMethod.isDefault == true)
                            IsDefaultRefund = true;
                        else
                            IsDefaultRefund = false;

                    }
                    else
                    {
                        IsrefundMethodErrorMessageVisible = true;
                    }
                }

                catch (Exception ex)
                {
                    TrackError(ex);
                }


             
            }
        }

        bool _isrefundMethodErrorMessageVisible;

        public bool IsrefundMethodErrorMessageVisible
        {
            get { return _isrefundMethodErrorMessageVisible; }
            set
            {

                _isrefundMethodErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsrefundMethodErrorMessageVisible));
            }


        }
        /// <summary>
        /// Starts as an empty summary from the constructor and is replaced by the navigation data
        /// for cart payments; its amounts are copied into the summary passed onward.
        /// </summary>
        CartAmountSummaryModel CartAmounts;
        /// <summary>
        /// Received through the cart data in Initialize and passed on unchanged to the next page.
        /// </summary>
        Func<List<ErrorItems>, List<ShopingCart.Model.PromotionModel>, bool, Task> CartValidationCallback;


        SelectCardPaymentModel NavData;
        List<RefundDataResult> refundoption;
        public List<RefundDataResult> Refundoption
        {
            get
            {
                return refundoption;
            }
            set
            {
                refundoption = value;
                OnPropertyChanged(nameof(Refundoption));
            }
        }
        bool isDefaultRefund;
        public bool IsDefaultRefund
        {
            get {
                return isDefaultRefund;
            }
            set {
                isDefaultRefund = value;
                OnPropertyChanged(nameof(IsDefaultRefund));

            }
        }
        public ICommand ICommand_NEXT_Tapped { get; set; }
        protected readonly Services.NetworkServices.DeserializeService.IApiResponseDeserializer ApiResponseDeserializer;

        public RefundOptionDeliveryViewModel(Services.NetworkServices.DeserializeService.IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;

            CartAmounts = new CartAmountSummaryModel();



            // The command awaits NextButtonClicked inside an async lambda, and that method catches
            // its own failures.
            ICommand_NEXT_Tapped = new Command(async () => await NextButtonClicked());
        }
        async Task NextButtonClicked()
        {
            try
            {
                // Proceeds only when a refund method is selected; otherwise validation has already
                // made the error message visible.
                if (ValidateContactTabValues())
                {

                    // A new summary is built instead of changing CartAmounts, adding the selected
                    // method's name and the default flag to the copied totals, date, time slot and
                    // note; SelectedrefundMethod is non-null here because validation passed.
                    CartAmountSummaryModel cartdata = new CartAmountSummaryModel()
                    {


                        Total = CartAmounts.Total,
                        SubTotal = CartAmounts.SubTotal,
                        TotalDiscount = CartAmounts.TotalDiscount,
                        DeliveryCharge = CartAmounts.DeliveryCharge,
                        TimeSlot = CartAmounts.TimeSlot,
                        SelectDate = CartAmounts.SelectDate,
                        Note = CartAmounts.Note,
                        RefundType = SelectedrefundMethod.name,
                        IssetDefaultRefund = IsDefaultRefund,
                        CartValidationCallback = CartValidationCallback,



                    };
                    SelectCardPaymentModel model = new SelectCardPaymentModel(PaymentCategory.Cart);
                    model.CartData = cartdata;
                    // Nexus carts go to Nexus redemption instead of card selection, and both pages
                    // receive the same model.
                    if (CartAmounts.IsNexus == false)

                    {
                        await NavigationService.NavigateToAsync<SelectCardPaymentViewModel>(model);
                    }
                    else
                    {
                        await NavigationService.NavigateToAsync<NexusModule.NexusRedemption.ViewModel.NexusRedemptionViewModel>(model);

                    }

                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Sets the error flag from whether a selection exists and returns its inverse, so the flag
        /// and the result always agree.
        /// </summary>
        private bool ValidateContactTabValues()
        {
            try
            {
                bool isValid = true;
                if (SelectedrefundMethod != null)
                {
                    IsrefundMethodErrorMessageVisible = false;
                }
                else
                {
                    IsrefundMethodErrorMessageVisible = true;
                }
                if (!IsrefundMethodErrorMessageVisible)
                {
                    isValid = true;
                }
                else
                {
                    isValid = false;
                }

                return isValid;
            }

            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Null navigation data skips everything, so no refund options are loaded.
                if (navigationData != null)
                {
                    // The cast expects a SelectCardPaymentModel; any other type throws and is
                    // caught below.
                    SelectCardPaymentModel obj = (SelectCardPaymentModel)navigationData;
                    NavData = obj;
                    // Cart data and the callback are taken only for cart payments, but refund
                    // options are loaded for every category.
                    if (obj.PaymentCategory == PaymentCategory.Cart)
                    {

                        CartAmounts = obj.CartData;
                        CartValidationCallback = NavData.CartData.CartValidationCallback;

                       

                    }


                    await loadRefundAsync();

                }

            }


            catch (Exception ex)
            {
                TrackError(ex);
            }

        }
        public async Task loadRefundAsync()
        {
            // The loading dialog is hidden on each path (success, HTTP failure and exception)
            // before any alert appears.
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);


            try
            {
                ReferenceDataRequest model = new ReferenceDataRequest();
                // Parent, address and store are sent empty; only the type, the date and the client
                // and device identifiers are filled.
                model.type = Constants.REF_REFUNDOPTIONS;
                model.parentId = "";
                // Local date formatted as a four-digit year, two-digit month and two-digit day
                // separated by hyphens.
                model.date = DateTime.Now.ToString("yyyy-MM-dd");
                model.deliveryAddressId = "";
                model.storeId = "";
                model.clientId = Constants.CLIENT_ID;
                model.deviceId = Constants.DEVICE_ID;
                model.deviceType = Constants.DEVICE_TYPE;

                var result = await ApiManager.GetReferenceData(model);

                // A non-success HTTP status only hides the dialog, with no message to the user.
                if (result.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();

                    var response = await ApiResponseDeserializer.GetResponseDeserialized<RefundResponseModel>(result);
                    if (response.isSuccess)
                    {
                        Refundoption = response.result;
                        // Preselects the first option whose isDefault is true; if there is none,
                        // the selection becomes null and the setter shows the error message.
                        SelectedrefundMethod = Refundoption.Where(c => c.isDefault == true).FirstOrDefault();



                    }
                    else
                    {
                        // When the API reports failure, its error message is shown in an alert.
                        await DialogService.ShowAlertAsync(response.Error.Message, "Message", "OK");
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
