/*
 * Collects a delivery option and a refund method during checkout, then passes them on to date and
 * time selection. Initialize runs a fixed sequence: it reads the local cart to see whether any
 * item carries liquor, loads the order types, keeps the cart amounts and validation callback from
 * the incoming payload, and then requests delivery options under the "Delivery" order type. The
 * refund command fetches refund options for whichever delivery option is selected. The confirm
 * command checks that a refund method is set and copies the cart amounts plus both choices into a
 * new summary for the next page.
 */
using Acr.UserDialogs;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.CartModule.ContactlessDelivery.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.ShopingCart.Model;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.CartModule.ContactlessDelivery.ViewModel
{
    public class ContactlessDeliveryOptionViewModel : BaseViewModel
    {
        string title = "Delivery & Refund";
        /// <summary>
        /// Keeps the payload passed to Initialize; here it is only read to pick up the cart
        /// validation callback.
        /// </summary>
        SelectCardPaymentModel NavData;
        private bool isRefundTypeEnabled = true;
        public bool IsRefundTypeEnabled
        {
            get => isRefundTypeEnabled;
            set
            {
                isRefundTypeEnabled = value;
                OnPropertyChanged(nameof(IsRefundTypeEnabled));
            }
        }
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// One list instance is reused. NextButtonClicked clears and refills it, then places this
        /// same reference in the outgoing summary's Options.
        /// </summary>
        List<OptionModel> optionProperty = new List<OptionModel>();
        /// <summary>
        /// Set only when the payload's category is Cart. NextButtonClicked reads every amount,
        /// slot, date and note field from it.
        /// </summary>
        CartAmountSummaryModel CartAmounts;

        /// <summary>
        /// Comes from the incoming cart summary and is handed on unchanged in the summary built for
        /// the next page.
        /// </summary>
        private Func<List<ErrorItems>, List<PromotionModel>, bool, Task> CartValidationCallback;
        /// <summary>
        /// Filled by LoadOrderType. GetOrderType searches it for the "Delivery" entry, which
        /// supplies the parent id for the delivery options request.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> orderTypes;
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;

        /// <summary>
        /// The body runs only when the value actually changes. Null shows the refund error message.
        /// A non-null value hides the message and copies its isDefaultRefundOption flag into
        /// IsDefaultRefund. For example, picking the option flagged as default sets IsDefaultRefund
        /// to true, and NextButtonClicked later sends that as IssetDefaultRefund.
        /// </summary>
        public RecieveOrderTypeModel SelectedRefundType
        {
            get => selectedRefundType;
            set
            {
                if (selectedRefundType != value)
                {
                    selectedRefundType = value;
                    OnPropertyChanged(nameof(SelectedRefundType));
                    try
                    {
                        if (selectedRefundType != null)
                        {
                            IsrefundMethodErrorMessageVisible = false;

                            if (selectedRefundType.isDefaultRefundOption)
                            {
                                IsDefaultRefund = true;
                            }
                            else
                            {
                                IsDefaultRefund = false;
                            }
                        }
                        else
                        {
                            IsrefundMethodErrorMessageVisible = true;
                        }
                    }
                    catch (Exception ex) { TrackError(ex); }
                }
            }

        }
        #region Glod TextProperty
        public string Title
        {
            get => title;
            set
            {
                title = value;
                OnPropertyChanged(nameof(Title));
            }
        }
        #endregion
        /// <summary>
        /// Guards NextButtonClicked against re-entry, so a second tap during a pending navigation
        /// returns at once.
        /// </summary>
        bool wasPressed = false;
        RecieveOrderTypeModel selectedRefundType;
        ObservableCollection<RecieveOrderTypeModel> recieveOrder;
        public ObservableCollection<RecieveOrderTypeModel> RecieveOrder
        {
            get => recieveOrder;
            set
            {
                recieveOrder = value;
                OnPropertyChanged(nameof(RecieveOrder));
            }
        }
        RecieveOrderTypeModel selectedRecieveOrder;
        public RecieveOrderTypeModel SelectedRecieveOrder
        {
            get => selectedRecieveOrder;
            set
            {
                selectedRecieveOrder = value;
                OnPropertyChanged(nameof(SelectedRecieveOrder));
            }
        }

        /// <summary>
        /// A new Command is built on every read of this property, and each one runs the refund
        /// reload.
        /// </summary>
        public ICommand SelectBySelection_BehaviorRefund=> new Command(async () =>
        {
            await clickRefund();
        });
        /// <summary>
        /// Clears the current refund choice and list before the reload. Setting the choice to null
        /// turns the error message on, and it stays on until callforRefund assigns a new choice.
        /// </summary>
        public async Task clickRefund()
        {
            try
            {
                SelectedRefundType = null;
                Refundoption = null;
                await callforRefund();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        ObservableCollection<RecieveOrderTypeModel> refundoption;
        public ObservableCollection<RecieveOrderTypeModel> Refundoption
        {
            get => refundoption;
            set
            {
                refundoption = value;
                OnPropertyChanged(nameof(Refundoption));
            }
        }

        bool _isrefundMethodErrorMessageVisible;
        public bool IsrefundMethodErrorMessageVisible
        {
            get => _isrefundMethodErrorMessageVisible;
            set
            {
                _isrefundMethodErrorMessageVisible = value;
                OnPropertyChanged(nameof(IsrefundMethodErrorMessageVisible));
            }
        }

        public ContactlessDeliveryOptionViewModel(IApiResponseDeserializer _apiResponseDeserializer,
         IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            CartItemsRepository = _CartItemsRepository;
            // The confirm command is wired once, in the constructor. The refund command is the
            // only other command here.
            ICommandConfirmButtonTapped = new Command(async () => await NextButtonClicked());
        }


        public List<OptionModel> OptionProperty
        {
            get => optionProperty;
            set
            {
                optionProperty = value;
                OnPropertyChanged(nameof(OptionProperty));
            }
        }

        /// <summary>
        /// The flag is set before any await and reset in finally. A failed validation, a thrown
        /// error or a completed navigation all leave the button usable again.
        /// </summary>
        private async Task NextButtonClicked()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // Proceeds only when a refund method is chosen. Otherwise the validation has
                // already made the error message visible.
                if (ValidateContactTabValues())
                {
                    // Clearing first stops entries from piling up across repeated taps. The list
                    // always ends up with exactly a DeliveryOption entry (the object id) and a
                    // RefundOption entry (the refund name).
                    OptionProperty.Clear();
                    OptionProperty.Add(new OptionModel()
                    {
                        type = "DeliveryOption",
                        value = SelectedRecieveOrder.objectId
                    });

                    OptionProperty.Add(new OptionModel()
                    {
                        type = "RefundOption",
                        value = SelectedRefundType.name
                    });

                    // Builds a fresh summary instead of changing CartAmounts. Every field is
                    // copied across, and only Options and IssetDefaultRefund come from choices
                    // made on this page.
                    CartAmountSummaryModel cartAmountSummary = new CartAmountSummaryModel
                    {
                        Total = CartAmounts.Total,
                        SubTotal = CartAmounts.SubTotal,
                        TotalDiscount = CartAmounts.TotalDiscount,
                        DeliveryCharge = CartAmounts.DeliveryCharge,
                        TimeSlot = CartAmounts.TimeSlot,
                        SelectDate = CartAmounts.SelectDate,
                        Note = CartAmounts.Note,
                        Options = OptionProperty,
                        IssetDefaultRefund = IsDefaultRefund,
                        IsNexus = CartAmounts.IsNexus,
                        PremiumAdditionalItems = CartAmounts.PremiumAdditionalItems,
                        CartValidationCallback = CartValidationCallback
                    };

                    // Wraps the summary with the Cart category so the next view model can read
                    // CartData the same way Initialize reads it here.
                    SelectCardPaymentModel CartData = new SelectCardPaymentModel(PaymentCategory.Cart)
                    {
                        CartData = cartAmountSummary,
                        
                    };

                    await NavigationService.NavigateToAsync<DateTimeSelectionViewModel>(CartData);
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
        /// The result is true exactly when SelectedRefundType is not null. As a side effect it sets
        /// the error message visibility to the opposite of that result.
        /// </summary>
        private bool ValidateContactTabValues()
        {
            try
            {
                bool isValid = true;
                if (SelectedRefundType != null)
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


        /// <summary>
        /// Set by LoadCartItems. It stays false when the cart is empty or cannot be read, and then
        /// all delivery options are offered.
        /// </summary>
        public bool _hasLiquor { get; set; }

        bool isDefaultRefund = false;
        public bool IsDefaultRefund
        {
            get => isDefaultRefund;
            set
            {
                isDefaultRefund = value;
                OnPropertyChanged(nameof(IsDefaultRefund));
            }
        }
        bool isShowText = false;
        public bool IsShowText
        {
            get => isShowText;
            set
            {
                isShowText = value;
                OnPropertyChanged(nameof(IsShowText));
            }
        }

        /// <summary>
        /// The order is required. LoadCartItems must set _hasLiquor and LoadOrderType must fill
        /// orderTypes before loadContactlessAsync builds and filters its request. A null payload
        /// leaves the page empty. A payload of another type fails the cast, and the catch tracks
        /// the error.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    await LoadCartItems();
                    await LoadOrderType();
                    SelectCardPaymentModel info = (SelectCardPaymentModel)navigationData;
                    NavData = info;
                    if (info.PaymentCategory == PaymentCategory.Cart)
                    {
                        CartAmounts = info.CartData;
                        CartValidationCallback = NavData.CartData.CartValidationCallback;
                    }
                    await loadContactlessAsync();
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        public ICommand ICommandConfirmButtonTapped { get; set; }

        public async Task LoadCartItems()
        {
            try
            {
                // Records are cast to a list. With no records, neither _hasLiquor nor IsShowText
                // changes, so IsShowText stays false.
                var records = (List<CartItemsTable>)await CartItemsRepository.GetAllRecords();
                if (records?.Count > 0)
                {
                    // True if any cart item is flagged as liquor. IsShowText is then set to the
                    // opposite, so the text shows only for carts without liquor.
                    _hasLiquor = records.Any(cus => cus.ISLIQUOR_AVAILABLE);
                    if (_hasLiquor)
                    {
                        IsShowText = false;
                    }
                    else
                    {
                        IsShowText = true;
                    }
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);

            }
        }
        private async Task loadContactlessAsync()
        {
            // A loading dialog is shown here. It is hidden on every path: after a successful
            // status (before deserializing), on a failed status, and in the catch.
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Black);
            try
            {
                ReferenceDataRequest requestmodelstore = new ReferenceDataRequest();
                requestmodelstore.type = Constants.REF_DELIVERYOPTIONS;
                // The parent id comes from the "Delivery" order type. If none was loaded,
                // GetOrderType returns null and reading id throws into the catch below.
                requestmodelstore.parentId = GetOrderType().id;
                // The date is sent as a four-digit year, two-digit month and two-digit day,
                // separated by dashes.
                requestmodelstore.date = DateTime.Now.ToString("yyyy-MM-dd");
                requestmodelstore.deliveryAddressId = "";
                requestmodelstore.storeId = "";
                requestmodelstore.clientId = Constants.CLIENT_ID;
                requestmodelstore.deviceId = Constants.DEVICE_ID;
                requestmodelstore.deviceType = Constants.DEVICE_TYPE;

                string inputJson3 = JsonConvert.SerializeObject(requestmodelstore);
                var response = await ApiManager.GetReferenceData(requestmodelstore);
                if (response.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    RecieveOrderResponseModel jsonResponse = await ApiResponseDeserializer.GetResponseDeserialized<RecieveOrderResponseModel>(response);
                    if (jsonResponse.isSuccess)
                    {
                        // When the cart holds liquor, only the option whose objectId is "1" is
                        // kept. Otherwise every returned option is listed.
                        if (_hasLiquor)
                        {
                            RecieveOrder = new ObservableCollection<RecieveOrderTypeModel>(jsonResponse.result?.Where(o => o.objectId == "1")?.ToList());
                        }
                        else
                        {
                            RecieveOrder = new ObservableCollection<RecieveOrderTypeModel>(jsonResponse.result);
                        }

                        if (RecieveOrder.Count > 0)
                        {
                            // The first option is preselected so that callforRefund has a parent
                            // id even if the user never taps a delivery option.
                            SelectedRecieveOrder = RecieveOrder[0];
                        }
                    }
                    else { await DialogService.ShowAlertAsync(jsonResponse.Error.Message, "Message", "OK"); }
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
        /// Returns the first entry whose name exactly equals "Delivery". It returns null when the
        /// list is missing or empty, or when no entry matches.
        /// </summary>
        ReferenceDataResult GetOrderType()
        {
            try
            {
                if (orderTypes != null && orderTypes.Count > 0)
                {
                    return orderTypes.Where(ot => ot.name == "Delivery").FirstOrDefault();
                }
                return null;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Fetches order types with an empty parent id. If the call fails, orderTypes keeps its
        /// earlier value, which is null on first load.
        /// </summary>
        private async Task LoadOrderType()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Black);


                ReferenceDataRequest requestmodelstore = new ReferenceDataRequest();
                requestmodelstore.type = Constants.REF_ORDERTYPE;
                requestmodelstore.parentId = "";
                requestmodelstore.deliveryAddressId = "";

                requestmodelstore.clientId = Constants.CLIENT_ID;
                requestmodelstore.deviceId = Constants.DEVICE_ID;
                requestmodelstore.deviceType = Constants.DEVICE_TYPE;

                var response = await ApiManager.GetReferenceData(requestmodelstore);

                if (response.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    // The response is deserialized as CityResponseModel, and its result items
                    // become the ReferenceDataResult collection stored in orderTypes.
                    var jsonResponse = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(response);
                    if (jsonResponse.isSuccess)
                    {
                        var types = new ObservableCollection<ReferenceDataResult>(jsonResponse.result);
                        orderTypes = types;
                        return;
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(jsonResponse.Error.Message, "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                    return;
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }



        /// <summary>
        /// Refund options are requested under the selected delivery option's objectId, so the list
        /// depends on that choice.
        /// </summary>
        private async Task callforRefund()
        {
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Black);
            try
            {
                ReferenceDataRequest requestmodelstore = new ReferenceDataRequest();
                requestmodelstore.type = Constants.REF_REFUNDOPTIONSNEW;
                requestmodelstore.parentId = SelectedRecieveOrder.objectId;
                requestmodelstore.date = DateTime.Now.ToString("yyyy-MM-dd");
                requestmodelstore.deliveryAddressId = "";
                requestmodelstore.storeId = "";
                requestmodelstore.clientId = Constants.CLIENT_ID;
                requestmodelstore.deviceId = Constants.DEVICE_ID;
                requestmodelstore.deviceType = Constants.DEVICE_TYPE;

                string inputJson3 = JsonConvert.SerializeObject(requestmodelstore);
                var response = await ApiManager.GetReferenceData(requestmodelstore);
                if (response.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    RecieveOrderResponseModel jsonResponse = await ApiResponseDeserializer.GetResponseDeserialized<RecieveOrderResponseModel>(response);
                    if (jsonResponse.isSuccess)
                    {
                        Refundoption = new ObservableCollection<RecieveOrderTypeModel>(jsonResponse.result);
                        // For delivery option "2", the first refund option is forced and a
                        // notification explains that the refund will go to the card.
                        if (SelectedRecieveOrder.objectId == "2")
                        {
                            SelectedRefundType = Refundoption[0];
                            NotificationPopup popup = new NotificationPopup(1000)
                            {
                                Message = "Refund method for contactless delivery will be a card refund",
                            };
                            await PopupNavigation.Instance.PushAsync(popup);
                        }

                        else
                        {
                            // In every other case the option flagged as default is chosen. If none
                            // is flagged, FirstOrDefault yields null, and the SelectedRefundType
                            // setter then shows the error message.
                            SelectedRefundType = Refundoption.Where(c => c.isDefaultRefundOption == true).FirstOrDefault();
                        }
                    }
                    else { await DialogService.ShowAlertAsync(jsonResponse.Error.Message, "Message", "OK"); }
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
