using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    /// <summary>
    /// Store pickup: the shopper picks a city, then an outlet in it. Continue stores the outlet as
    /// the pickup place (and, when ticked, as the default on the server) and moves on.
    /// </summary>
    public class StorePickupViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private ObservableCollection<ReferenceDataResult> _cityList = new ObservableCollection<ReferenceDataResult>();
        private ObservableCollection<ReferenceDataResult> _outletList = new ObservableCollection<ReferenceDataResult>();
        private ReferenceDataResult _selectedDeliveryCity;
        private ReferenceDataResult _selectedSuburb;
        /// <summary>
        /// When this stays ticked, Continue also saves the outlet as the default on the server.
        /// </summary>
        private bool _isDefaultPickups = true;
        private bool _isVisibleDeliveryCityError;
        private bool _isVisibleSuburbError;
        private bool wasPressed;

        public StorePickupViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            // Outlets load only when this command runs; setting SelectedDeliveryCity alone does
            // not load them.
            SelectBySelection_BehaviorSuburb = new Command(async () => await LoadOutletsAsync());
            ICommandContinueTappedcmd = new Command(async () => await ExecuteContinue());
        }

        public ICommand SelectBySelection_BehaviorSuburb { get; set; }
        public ICommand ICommandContinueTappedcmd { get; set; }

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

        public ReferenceDataResult SelectedDeliveryCity
        {
            get { return _selectedDeliveryCity; }
            // A new city hides the city error but does not clear SelectedSuburb; LoadOutletsAsync
            // does that.
            set { _selectedDeliveryCity = value; OnPropertyChanged(); IsVisibleDeliveryCityError = false; }
        }

        public ReferenceDataResult SelectedSuburb
        {
            get { return _selectedSuburb; }
            set { _selectedSuburb = value; OnPropertyChanged(); IsVisibleSuburbError = false; }
        }

        public bool IsDefaultPickups
        {
            get { return _isDefaultPickups; }
            set { _isDefaultPickups = value; OnPropertyChanged(); }
        }

        public bool IsVisibleDeliveryCityError
        {
            get { return _isVisibleDeliveryCityError; }
            set { _isVisibleDeliveryCityError = value; OnPropertyChanged(); }
        }

        public bool IsVisibleSuburbError
        {
            get { return _isVisibleSuburbError; }
            set { _isVisibleSuburbError = value; OnPropertyChanged(); }
        }

        public override async Task Initialize(object navigationData)
        {
            var cities = await LoadReferenceDataAsync(Constants.REF_CITY, "");
            // Null means the load failed; cityList then keeps its previous contents.
            if (cities != null)
            {
                cityList = new ObservableCollection<ReferenceDataResult>(cities.result);
            }
        }

        /// <summary>
        /// Runs when the city changes: the outlets of the new city replace the list and the
        /// previous outlet choice is cleared.
        /// </summary>
        public async Task LoadOutletsAsync()
        {
            // The choice and the list are cleared before the request, so an outlet of the previous
            // city cannot be picked while loading. On failure the list stays empty.
            SelectedSuburb = null;
            OutletList = new ObservableCollection<ReferenceDataResult>();
            if (SelectedDeliveryCity == null)
            {
                return;
            }
            var outlets = await LoadReferenceDataAsync("Outlet", SelectedDeliveryCity.id);
            if (outlets != null)
            {
                OutletList = new ObservableCollection<ReferenceDataResult>(outlets.result);
            }
        }

        /// <summary>
        /// Returns the whole reply, or null on any failure. An alert is shown only when the server
        /// answers isSuccess false; an HTTP error or an exception only clears the loading dialog.
        /// </summary>
        private async Task<CityResponseModel> LoadReferenceDataAsync(string type, string parentId)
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
                        return result;
                    }
                    // isSuccess true with a null result returns null without an alert.
                    if (!result.isSuccess)
                    {
                        await DialogService.ShowAlertAsync(result.Error?.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
            return null;
        }

        private async Task ExecuteContinue()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // Both checks run before returning, so both errors can show together; a valid pick
                // clears an earlier error.
                IsVisibleDeliveryCityError = SelectedDeliveryCity == null;
                IsVisibleSuburbError = SelectedSuburb == null;
                if (IsVisibleDeliveryCityError || IsVisibleSuburbError)
                {
                    return;
                }
                // When unticked, the server is not called and the choice is kept only in Settings.
                if (IsDefaultPickups)
                {
                    DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                    var response = await ApiManager.DefaultInfo(new DefaultInfoRequestModel
                    {
                        orderTypeName = "Pickup",
                        objectId = SelectedSuburb.id,
                        clientId = Constants.CLIENT_ID,
                        deviceId = Constants.DEVICE_ID,
                        deviceType = Constants.DEVICE_TYPE
                    });
                    DialogService.HideLoading();
                    // Only the HTTP status is checked; on failure Settings stay unchanged.
                    if (!response.IsSuccessStatusCode)
                    {
                        await DialogService.ShowAlertAsync("The pickup outlet could not be saved. Please try again.", "Message", "OK");
                        return;
                    }
                }
                // Settings are written only after the save succeeded or was skipped. The address
                // id is cleared so only the outlet is in use.
                Settings.firstTimeFlag = false;
                Settings.deliveryOptionFlag = "Pickup";
                Settings.outletIdFlag = SelectedSuburb.id;
                Settings.cityIdFlag = SelectedDeliveryCity.id;
                Settings.deliveryAddressIdFlag = "";
                // Navigates only after Settings are written, so the next page reads the new pickup
                // choice.
                await NavigationService.NavigateToAsync<ThankyouStratShopingViewModel>();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                // Runs on every path, so validation returns and failures re-enable Continue.
                wasPressed = false;
            }
        }
    }
}
