/*
 * Drives the address step of delivery setup: the page either picks one of the user's saved
 * delivery addresses or starts a new one, and Continue then opens a delivery-details page.
 * Initialize stores the DeliveryStatusModel and loads the saved addresses from the
 * delivery-address API into two lists. AddressProperty keeps every loaded entry.
 * DefaultAddressList is the one shown, and it is emptied or rebuilt from AddressProperty whenever
 * the mode switches. The two mode flags, the selection and UserAddress update each other through
 * their setters. NavData.IsMe later chooses between the user's own details page and the recipient
 * page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.HomeModule.MenuWebPage.ViewModel;
using NorteZa.LMDModule.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.UserModule.Delivery.ViewModel;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.LMDModule.ViewModel
{
    public class AddressPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Injected in the constructor; LoadAddressListAsync uses it to turn the HTTP response into
        /// an AddressListResponse.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        /// <summary>
        /// List the picker shows. It starts empty, is replaced with a copy of AddressProperty in
        /// saved-address mode, is emptied in new-address mode, and LoadAddressListAsync appends to
        /// it.
        /// </summary>
        private ObservableCollection<DeliveryAttributes> _defaultAddressList = new ObservableCollection<DeliveryAttributes>();

        private DeliveryAttributes _selectlocation;

        public ObservableCollection<DeliveryAttributes> DefaultAddressList
        {
            get
            {
                return _defaultAddressList;
            }
            set
            {
                _defaultAddressList = value;
                OnPropertyChanged(nameof(DefaultAddressList));
            }
        }

        /// <summary>
        /// Picking an entry copies its label into UserAddress, so a chosen saved address counts as
        /// a filled-in address in Continuefunction. Setting null empties UserAddress. The equality
        /// check skips re-selecting the same object.
        /// </summary>
        public DeliveryAttributes selectlocation
        {
            get
            {
                return _selectlocation;
            }
            set
            {
                if (_selectlocation != value)
                {
                    _selectlocation = value;
                    UserAddress = _selectlocation != null ? _selectlocation.label : string.Empty;
                    OnPropertyChanged(nameof(selectlocation));
                }
            }
        }


        public ICommand ICommandContinue { set; get; }
        public ICommand ICommand_CheckedSavedAddress { set; get; }
        public ICommand ICommand_CheckedNewAddress { set; get; }


        #region Binding Properties

        private string _userAddress;

        private bool _isLocationVisible;
        public bool IsLocationVisible
        {
            get { return _isLocationVisible; }
            set
            {
                _isLocationVisible = value;
                OnPropertyChanged(nameof(IsLocationVisible));
            }
        }

        /// <summary>
        /// A non-empty value hides the location prompt; an empty or null value shows it. For
        /// example, starting from null, assigning string.Empty still differs, so the value is
        /// stored and IsLocationVisible becomes true.
        /// </summary>
        public string UserAddress
        {
            get { return _userAddress; }
            set
            {
                if (_userAddress != value)
                {
                    _userAddress = value;
                    OnPropertyChanged(nameof(UserAddress));
                    if (!string.IsNullOrEmpty(_userAddress))
                    {
                        IsLocationVisible = false;
                    }
                    else
                    {
                        IsLocationVisible = true;
                    }
                }
            }
        }

        //bool
        private bool isNewAddressSelected;
        /// <summary>
        /// Setting true runs CheckedNewAddress, which sets this property to true again. The
        /// equality guard stops that inner call, so a mode switch runs one nested pass and then
        /// finishes. Setting false only raises the change.
        /// </summary>
        public bool IsNewAddressSelected
        {
            set
            {
                if (isNewAddressSelected != value)
                {
                    this.isNewAddressSelected = value;
                    OnPropertyChanged("IsNewAddressSelected");

                    if (isNewAddressSelected)
                    {
                        CheckedNewAddress();
                    }
                }
            }
            get { return this.isNewAddressSelected; }
        }

        private bool isExistingAddressSelected;
        /// <summary>
        /// Same pattern as IsNewAddressSelected: becoming true runs CheckedExistingAddresses, and
        /// the equality guard ends the nested call. The constructor relies on this to start in
        /// saved-address mode.
        /// </summary>
        public bool IsExistingAddressSelected
        {
            set
            {
                if (isExistingAddressSelected != value)
                {
                    this.isExistingAddressSelected = value;
                    OnPropertyChanged("IsExistingAddressSelected");

                    if (isExistingAddressSelected)
                    {
                        CheckedExistingAddresses();
                    }
                }
            }
            get { return this.isExistingAddressSelected; }
        }


        private bool isShowDropdown = false;
        /// <summary>
        /// Raises the change on every assignment, even when the value is unchanged.
        /// </summary>
        public bool IsShowDropdown
        {
            set
            {
                this.isShowDropdown = value;
                OnPropertyChanged("IsShowDropdown");

            }
            get { return this.isShowDropdown; }
        }

        //List
        List<DeliveryAttributes> addressProperty = new List<DeliveryAttributes>();
        /// <summary>
        /// Full set of saved addresses from loading. The mode switches never clear it, which lets
        /// saved-address mode rebuild DefaultAddressList after new-address mode emptied it.
        /// </summary>
        public List<DeliveryAttributes> AddressProperty
        {
            get { return addressProperty; }
            set
            {
                addressProperty = value;
                OnPropertyChanged("AddressProperty");
            }
        }

        //String
        private string placeHolder = "Saved addresses";
        public string PlaceHolder
        {
            get { return placeHolder; }
            set
            {
                placeHolder = value;
                OnPropertyChanged("PlaceHolder");
            }
        }

        private string _deliveryOrPickupGridLabelString = "DELIVERY GRID";
        public string DeliveryOrPickupGridLabelString
        {
            get { return _deliveryOrPickupGridLabelString; }
            set
            {
                _deliveryOrPickupGridLabelString = value;
                OnPropertyChanged(nameof(DeliveryOrPickupGridLabelString));
            }
        }

        public ICommand ICommandDeliveryOrPickupGridClicked { get; set; }

        #endregion

        /// <summary>
        /// Set by Initialize. LoadAddressListAsync and Continuefunction read IsMe from it, so both
        /// need Initialize to have run with non-null data.
        /// </summary>
        private DeliveryStatusModel NavData;

        //Constructor
        public AddressPageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;

            // Continue awaits its navigation inside the command delegate. The two mode commands
            // call the same methods that the mode setters call.
            ICommandContinue = new Xamarin.Forms.Command(async () => await Continuefunction());
            ICommand_CheckedSavedAddress = new Xamarin.Forms.Command(CheckedExistingAddresses);
            ICommand_CheckedNewAddress = new Xamarin.Forms.Command(CheckedNewAddress);
            ICommandDeliveryOrPickupGridClicked = new Command(() => DeliveryOrPickupGridClicked());
            // Goes through the setter, so CheckedExistingAddresses runs here: the dropdown is
            // turned on, the placeholder is set, and DefaultAddressList is rebuilt from the
            // still-empty AddressProperty.
            IsExistingAddressSelected = true;
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Null data leaves NavData unset and skips loading.
                if (navigationData == null)
                {
                    return;
                }

                // Any other type throws here and is passed to TrackError, again without loading.
                DeliveryStatusModel _data = (DeliveryStatusModel)navigationData;
                NavData = _data;

                await LoadAddressListAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Re-entry guard for the grid tap; a tap while the flag is set is ignored.
        /// </summary>
        private bool wasPressedGridClicked = false;
        private void DeliveryOrPickupGridClicked()
        {
            if (wasPressedGridClicked)
            {
                return;
            }
            wasPressedGridClicked = true;
            try
            {
                // BeginInvokeOnMainThread queues the navigation and returns, so the finally block
                // clears the flag as soon as the navigation is queued. The catch sees only errors
                // raised while queuing.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.DeliveryGridWebViewUrl);
                });
            }
            catch (Exception ex)
            {
                return;
            }
            finally
            {
                wasPressedGridClicked = false;
            }
        }

        /// <summary>
        /// Switches to entering a new address. It hides the dropdown, drops the selection and the
        /// address text, and empties only the shown list; AddressProperty keeps the loaded entries.
        /// </summary>
        void CheckedNewAddress()
        {
            IsNewAddressSelected = true;
            IsExistingAddressSelected = false;
            IsShowDropdown = false;
            // Nulling the selection also clears UserAddress through the selectlocation setter. The
            // next line covers the case where the selection was already null, so the location
            // prompt still turns on.
            selectlocation = null;
            UserAddress = string.Empty;
            DefaultAddressList.Clear();

        }

        /// <summary>
        /// Switches to saved addresses and shows the dropdown again with a fresh copy of
        /// AddressProperty. The current selection and UserAddress are left as they were.
        /// </summary>
        void CheckedExistingAddresses()
        {
            IsNewAddressSelected = false;
            IsExistingAddressSelected = true;
            IsShowDropdown = true;
            DefaultAddressList.Clear();
            // A new collection copied from AddressProperty, so a later Clear on DefaultAddressList
            // does not touch AddressProperty.
            DefaultAddressList = new ObservableCollection<DeliveryAttributes>(AddressProperty);
            PlaceHolder = "Saved addresses";
        }

        /// <summary>
        /// NavData.IsMe chooses the next page: the user's own details page when true, the recipient
        /// details page otherwise. A non-empty UserAddress goes forward with sender
        /// SetupDeliveryInfo and the selected address as Params. With an empty address the location
        /// prompt is shown. Only new-address mode still navigates in that case, with sender
        /// ChangeDeliveryAddAddress; in saved-address mode nothing further happens.
        /// </summary>
        private async Task Continuefunction()
        {
            if (NavData.IsMe)
            {
                if (!string.IsNullOrEmpty(UserAddress))
                {
                    SetupDeliverNavigationData data = new SetupDeliverNavigationData(NavigationSender.SetupDeliveryInfo, null);
                    if (selectlocation != null)
                    {
                        // Params stays null when no saved entry is selected.
                        data.Params = selectlocation;
                    }
                    await NavigationService.NavigateToAsync<SetupDeliveryInfoDetailPageViewModel>(data);
                }
                else
                {
                    IsLocationVisible = true;
                    if (IsNewAddressSelected)
                    {
                        // CheckedNewAddress nulls the selection, so Params stays null here unless
                        // an entry was picked afterwards.
                        SetupDeliverNavigationData data = new SetupDeliverNavigationData(NavigationSender.ChangeDeliveryAddAddress, null);
                        if (selectlocation != null)
                        {
                            data.Params = selectlocation;
                        }
                        await NavigationService.NavigateToAsync<SetupDeliveryInfoDetailPageViewModel>(data);
                    }
                }
            }
            else
            {
                // Same two cases as the IsMe branch, aimed at the recipient details page.
                if (!string.IsNullOrEmpty(UserAddress))
                {
                    SetupDeliverNavigationData data = new SetupDeliverNavigationData(NavigationSender.SetupDeliveryInfo, null);
                    if (selectlocation != null)
                    {
                        data.Params = selectlocation;
                    }
                    await NavigationService.NavigateToAsync<SetupDeliveryInfoDetailRecipientPageViewModel>(data);
                }
                else
                {
                    IsLocationVisible = true;
                    if (IsNewAddressSelected)
                    {
                        SetupDeliverNavigationData data = new SetupDeliverNavigationData(NavigationSender.ChangeDeliveryAddAddress, null);
                        if (selectlocation != null)
                        {
                            data.Params = selectlocation;
                        }
                        await NavigationService.NavigateToAsync<SetupDeliveryInfoDetailRecipientPageViewModel>(data);
                    }
                }
            }
        }

        /// <summary>
        /// Requests the saved addresses for NavData.IsMe and appends each returned entry to both
        /// DefaultAddressList and AddressProperty. Nothing is cleared first, so a second call adds
        /// the entries again. The loading dialog is hidden on every path: after deserializing, on a
        /// non-success status, and in the catch. A non-success status shows no message, while a
        /// failed result shows the server's error message.
        /// </summary>
        public async Task LoadAddressListAsync()
        {
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
            try
            {
                CreateDeliveryRequestModel deliverAddressListRequestModel = new CreateDeliveryRequestModel();
                DeliveryAttributes attributes = new DeliveryAttributes();
                attributes.isMe = NavData.IsMe;
                deliverAddressListRequestModel.action = Constants.DELIVARY_ADDRESS_LIST;
                deliverAddressListRequestModel.attributes = attributes;
                deliverAddressListRequestModel.clientId = Constants.CLIENT_ID;
                deliverAddressListRequestModel.deviceId = Constants.DEVICE_ID;
                deliverAddressListRequestModel.deviceType = Constants.DEVICE_TYPE;
                var request = Newtonsoft.Json.JsonConvert.SerializeObject(deliverAddressListRequestModel);
                HttpResponseMessage response = await ApiManager.DeliveryAddress(deliverAddressListRequestModel);
                if (response.IsSuccessStatusCode)
                {
                    AddressListResponse _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<AddressListResponse>(response);
                    DialogService.HideLoading();
                    if (_responseMessage.isSuccess)
                    {
                        // A successful reply with a null result leaves both lists unchanged.
                        if (_responseMessage.result != null)
                        {
                            foreach (var item in _responseMessage.result)
                            {
                                DefaultAddressList.Add(item);
                                AddressProperty.Add(item);
                            }
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(_responseMessage.error.Message, "Message", "OK");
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
