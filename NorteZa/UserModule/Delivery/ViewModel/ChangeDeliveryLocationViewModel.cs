using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.LMDModule.Model;
using NorteZa.LMDModule.ViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    /// <summary>
    /// Changes where orders go: a saved delivery address (for the shopper or for someone else) or
    /// a pickup outlet (click and collect). Confirm saves the choice as the default and goes back.
    /// </summary>
    public class ChangeDeliveryLocationViewModel : BaseViewModel
    {
        /// <summary>
        /// Action of the delivery address call that deletes a saved address.
        /// </summary>
        public const string DELIVARY_ADDRESS_DELETE = "deleteAddress";

        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private bool _isDelivery = true;
        private bool _isMe = true;
        private bool _isAddressError;
        private bool _isCityError;
        private bool _isOutletError;
        private ObservableCollection<ChangeDeliveryAddressItem> _addressList = new ObservableCollection<ChangeDeliveryAddressItem>();
        private ObservableCollection<ReferenceDataResult> _cityList = new ObservableCollection<ReferenceDataResult>();
        private ObservableCollection<ReferenceDataResult> _outletList = new ObservableCollection<ReferenceDataResult>();
        private ReferenceDataResult _selectedCity;
        private ReferenceDataResult _selectedOutlet;
        /// <summary>
        /// Guards ExecuteConfirm against a second tap while the first save is still running. It is
        /// reset in finally, so early returns also re-enable the button.
        /// </summary>
        private bool wasPressed;

        public ChangeDeliveryLocationViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            ICommandDeliveryTapped = new Command(async () => await SetDeliveryAsync(true));
            ICommandClickCollectTapped = new Command(async () => await SetDeliveryAsync(false));
            ICommandMeTapped = new Command(async () => await SetMeAsync(true));
            ICommandSomeOneElseTapped = new Command(async () => await SetMeAsync(false));
            ICheckChangedCommand = new Command<ChangeDeliveryAddressItem>(item => CheckAddress(item));
            ICommandListEditButtonTapped = new Command<ChangeDeliveryAddressItem>(async item => await ExecuteEditAddress(item));
            ICommandListRemoveButtonTapped = new Command<ChangeDeliveryAddressItem>(async item => await ExecuteRemoveAddress(item));
            ICommandAddNewAddress = new Command(async () => await ExecuteAddNewAddress());
            SelectCityCommand = new Command(async () => await LoadOutletsAsync());
            ICommandConfirm = new Command(async () => await ExecuteConfirm());
        }

        #region Properties

        public ICommand ICommandDeliveryTapped { get; set; }
        public ICommand ICommandClickCollectTapped { get; set; }
        public ICommand ICommandMeTapped { get; set; }
        public ICommand ICommandSomeOneElseTapped { get; set; }
        public ICommand ICheckChangedCommand { get; set; }
        public ICommand ICommandListEditButtonTapped { get; set; }
        public ICommand ICommandListRemoveButtonTapped { get; set; }
        public ICommand ICommandAddNewAddress { get; set; }
        public ICommand SelectCityCommand { get; set; }
        public ICommand ICommandConfirm { get; set; }

        public bool IsDelivery
        {
            get { return _isDelivery; }
            // IsClickCollect is derived from _isDelivery, so its change is raised here as well;
            // otherwise bindings on it would not update.
            set { _isDelivery = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsClickCollect)); }
        }

        public bool IsClickCollect => !_isDelivery;

        public bool IsMe
        {
            get { return _isMe; }
            set { _isMe = value; OnPropertyChanged(); OnPropertyChanged(nameof(IsSomeOneElse)); }
        }

        public bool IsSomeOneElse => !_isMe;

        public bool IsAddressError
        {
            get { return _isAddressError; }
            set { _isAddressError = value; OnPropertyChanged(); }
        }

        public bool IsCityError
        {
            get { return _isCityError; }
            set { _isCityError = value; OnPropertyChanged(); }
        }

        public bool IsOutletError
        {
            get { return _isOutletError; }
            set { _isOutletError = value; OnPropertyChanged(); }
        }

        public ObservableCollection<ChangeDeliveryAddressItem> AddressList
        {
            get { return _addressList; }
            set { _addressList = value; OnPropertyChanged(); }
        }

        public ObservableCollection<ReferenceDataResult> cityList
        {
            get { return _cityList; }
            set { _cityList = value; OnPropertyChanged(); }
        }

        public ObservableCollection<ReferenceDataResult> OutletList
        {
            get { return _outletList; }
            set { _outletList = value; OnPropertyChanged(); }
        }

        public ReferenceDataResult SelectedCity
        {
            get { return _selectedCity; }
            set
            {
                // Outlets are reloaded only when a different city is set, so setting the same city
                // again keeps the picked outlet. The city error is cleared even when null is set.
                bool changed = _selectedCity != value;
                _selectedCity = value;
                OnPropertyChanged();
                IsCityError = false;
                if (changed)
                {
                    // The outlets of the new city are loaded in the background.
                    SelectCityCommand.Execute(null);
                }
            }
        }

        public ReferenceDataResult SelectedOutlet
        {
            get { return _selectedOutlet; }
            // Picking or clearing an outlet hides the outlet error.
            set { _selectedOutlet = value; OnPropertyChanged(); IsOutletError = false; }
        }

        #endregion

        /// <summary>
        /// Starts on the shopper's current choice (Settings.deliveryOptionFlag).
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Any value other than exactly "Pickup" starts on delivery. The field is set
                // directly, so both notifications are raised by hand.
                _isDelivery = Settings.deliveryOptionFlag != "Pickup";
                OnPropertyChanged(nameof(IsDelivery));
                OnPropertyChanged(nameof(IsClickCollect));
                await LoadCurrentChoiceAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task SetDeliveryAsync(bool delivery)
        {
            IsDelivery = delivery;
            // Switching mode reloads the addresses, or loads the cities for pickup.
            await LoadCurrentChoiceAsync();
        }

        private async Task SetMeAsync(bool me)
        {
            IsMe = me;
            await LoadAddressListAsync();
        }

        private async Task LoadCurrentChoiceAsync()
        {
            if (IsDelivery)
            {
                await LoadAddressListAsync();
            }
            else if (cityList.Count == 0)
            {
                var cities = await LoadReferenceDataAsync(Constants.REF_CITY, "");
                cityList = new ObservableCollection<ReferenceDataResult>(cities);
            }
        }

        /// <summary>
        /// Reloads the saved addresses for IsMe; the address in use (Settings.deliveryAddressIdFlag)
        /// starts picked.
        /// </summary>
        public async Task LoadAddressListAsync()
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var request = new CreateDeliveryRequestModel
                {
                    action = Constants.DELIVARY_ADDRESS_LIST,
                    attributes = new DeliveryAttributes { isMe = IsMe },
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                HttpResponseMessage response = await ApiManager.DeliveryAddress(request);
                // Hidden before deserializing and before any alert, so the loading dialog never
                // covers the message. The catch hides it too, for failures before this line.
                DialogService.HideLoading();
                // On a non-success HTTP status nothing is shown and the previous list stays.
                if (response.IsSuccessStatusCode)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<AddressListResponse>(response);
                    if (result.isSuccess)
                    {
                        // A null result gives an empty list. Only the row whose id matches the
                        // saved address starts checked; if none matches, Confirm reports
                        // IsAddressError.
                        var items = (result.result ?? new System.Collections.Generic.List<DeliveryAttributes>())
                            .Select(a => new ChangeDeliveryAddressItem(a) { IsChecked = a.deliveryAddressId == Settings.deliveryAddressIdFlag });
                        // The whole collection is replaced, so any row picked before the reload
                        // loses its check.
                        AddressList = new ObservableCollection<ChangeDeliveryAddressItem>(items);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result.error?.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        private async Task LoadOutletsAsync()
        {
            // Cleared first so an outlet of the previous city cannot stay picked while the new
            // list loads. This also clears IsOutletError.
            SelectedOutlet = null;
            if (SelectedCity == null)
            {
                OutletList = new ObservableCollection<ReferenceDataResult>();
                return;
            }
            // The outlets are requested as reference data of type "Outlet", with the city id as
            // parent.
            var outlets = await LoadReferenceDataAsync("Outlet", SelectedCity.id);
            OutletList = new ObservableCollection<ReferenceDataResult>(outlets);
        }

        /// <summary>
        /// Any failure returns an empty list rather than null: HTTP error, isSuccess false, null
        /// result or exception. No message is shown.
        /// </summary>
        private async Task<System.Collections.Generic.List<ReferenceDataResult>> LoadReferenceDataAsync(string type, string parentId)
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var req = new ReferenceDataRequest
                {
                    type = type,
                    parentId = parentId,
                    deliveryAddressId = "",
                    storeId = "",
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                HttpResponseMessage response = await ApiManager.GetReferenceData(req);
                DialogService.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(response);
                    if (result.isSuccess && result.result != null)
                    {
                        return result.result;
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
            return new System.Collections.Generic.List<ReferenceDataResult>();
        }

        /// <summary>
        /// Only one row is picked at a time.
        /// </summary>
        private void CheckAddress(ChangeDeliveryAddressItem item)
        {
            // Rows are compared by reference. Passing null unchecks every row.
            foreach (var address in AddressList)
            {
                address.IsChecked = address == item;
            }
            IsAddressError = false;
        }

        private async Task ExecuteEditAddress(ChangeDeliveryAddressItem item)
        {
            if (item == null)
            {
                return;
            }
            try
            {
                var data = new SetupDeliverNavigationData(NavigationSender.ChangeDeliveryEditAddress, item.Address)
                {
                    SuccessCallback = () => Device.BeginInvokeOnMainThread(async () => await LoadAddressListAsync())
                };
                // The edit page follows the address's own isMe, not the IsMe toggle on this page.
                if (item.Address.isMe)
                {
                    await NavigationService.NavigateToAsync<SetupDeliveryInfoDetailPageViewModel>(data);
                }
                else
                {
                    await NavigationService.NavigateToAsync<SetupDeliveryInfoDetailRecipientPageViewModel>(data);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Asks first; the default address cannot be deleted.
        /// </summary>
        private async Task ExecuteRemoveAddress(ChangeDeliveryAddressItem item)
        {
            // Default rows are ignored without any message; the dialog is only shown for deletable
            // rows.
            if (item == null || item.IsDefaultFlag)
            {
                return;
            }
            try
            {
                bool confirm = await DialogService.ShowConfirmAsync("Do you want to delete this address?", "Delete address", "Yes", "No");
                if (!confirm)
                {
                    return;
                }
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var request = new CreateDeliveryRequestModel
                {
                    action = DELIVARY_ADDRESS_DELETE,
                    attributes = new DeliveryAttributes { deliveryAddressId = item.Address.deliveryAddressId, isMe = item.Address.isMe },
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                HttpResponseMessage response = await ApiManager.DeliveryAddress(request);
                DialogService.HideLoading();
                if (response.IsSuccessStatusCode)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<DelivaryResponse>(response);
                    if (result.isSuccess)
                    {
                        // The row is removed locally only after the server confirms, and the list
                        // is not reloaded.
                        AddressList.Remove(item);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result.error?.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        private async Task ExecuteAddNewAddress()
        {
            try
            {
                // The new address belongs to the current IsMe. This page does not reload its list
                // when it is shown again.
                await NavigationService.NavigateToAsync<AddressPageViewModel>(new DeliveryStatusModel { IsMe = IsMe });
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Saves the picked address or outlet as the default order type, keeps it in Settings and
        /// goes back.
        /// </summary>
        private async Task ExecuteConfirm()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                string orderType;
                string objectId;
                if (IsDelivery)
                {
                    var picked = AddressList.FirstOrDefault(a => a.IsChecked);
                    // The error flag is set on every confirm, so a valid pick clears an earlier
                    // error.
                    IsAddressError = picked == null;
                    if (picked == null)
                    {
                        return;
                    }
                    orderType = "Delivery";
                    objectId = picked.Address.deliveryAddressId;
                }
                else
                {
                    // Both checks run before returning, so the city and outlet errors can show
                    // together.
                    IsCityError = SelectedCity == null;
                    IsOutletError = SelectedOutlet == null;
                    if (IsCityError || IsOutletError)
                    {
                        return;
                    }
                    orderType = "Pickup";
                    objectId = SelectedOutlet.id;
                }
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var response = await ApiManager.DefaultInfo(new DefaultInfoRequestModel
                {
                    orderTypeName = orderType,
                    objectId = objectId,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                });
                DialogService.HideLoading();
                // Only the HTTP status is checked here; the reply body is not read.
                if (!response.IsSuccessStatusCode)
                {
                    await DialogService.ShowAlertAsync("The delivery location could not be saved. Please try again.", "Message", "OK");
                    return;
                }
                // Settings change only after the server accepted the save, so a failed save keeps
                // the previous choice. Exactly one of the address id and the outlet id is
                // non-empty afterwards.
                Settings.deliveryOptionFlag = orderType;
                Settings.deliveryAddressIdFlag = IsDelivery ? objectId : "";
                Settings.outletIdFlag = IsDelivery ? "" : objectId;
                // cityIdFlag is left unchanged when delivery is chosen.
                if (!IsDelivery)
                {
                    Settings.cityIdFlag = SelectedCity.id;
                }
                // Pops only after Settings are written, so the previous page reads the new choice.
                await NavigationService.PopAsync();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                // Runs on every path, including validation returns and failures.
                wasPressed = false;
            }
        }
    }
}
