/*
 * Lets the user choose between finding stores by GPS and adding a store manually, then navigates
 * to the matching page. The two choices are kept opposite by GpsCommand and ManualCommand, and GPS
 * starts selected. On the GPS path, the current location is fetched and a nearby-outlets request
 * is built and sent through ApiManager. The response is deserialized and passed on to the GPS
 * nearby-stores page. A busy flag blocks overlapping runs of the continue command until the
 * current run finishes.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.LocationServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    public class AvailabilityStoreSelectionViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        protected readonly ILocationService LocationService;
        private bool wasPressedAvailableStores;
        private bool _initialized = false;
        private bool _gpsChecked;
        public bool GpsChecked
        {
            get { return _gpsChecked; }
            set
            {
                _gpsChecked = value;
                OnPropertyChanged("GpsChecked");
            }
        }

        private bool _manualChecked;
        public bool ManualChecked
        {
            get { return _manualChecked; }
            set
            {
                _manualChecked = value;
                OnPropertyChanged("ManualChecked");
            }
        }
        public ICommand GpsCommand { get; set; }
        public ICommand ManualCommand { get; set; }
        public ICommand ContinueAvailabilityCheckingCommand { get; set; }
        public AvailabilityStoreSelectionViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            this.ApiResponseDeserializer = _apiResponseDeserializer;
            // Resolved from the service locator instead of being passed to the constructor like
            // the deserializer.
            LocationService = Locator.Instance.Resolve<ILocationService>();
            ContinueAvailabilityCheckingCommand = new Command(async () => await NavigateToAvailableStoresAsync());
            GpsCommand = new Command(() => CommandGpsSelected());
            ManualCommand = new Command(() => CommandManualSelected());
            // GPS is the default choice when the page opens.
            GpsChecked = true;
            ManualChecked = false;
        }
        /// <summary>
        /// Each selection command sets its own flag and clears the other, so at most one of the two
        /// is true after any command.
        /// </summary>
        private void CommandManualSelected()
        {
            ManualChecked = true;
            GpsChecked = false;
        }

        private void CommandGpsSelected()
        {
            GpsChecked=true;
            ManualChecked = false;
        }

        public override Task Initialize(object navigationData)
        {
            return base.Initialize(navigationData);
        }
        private async Task NavigateToAvailableStoresAsync()
        {
            if (wasPressedAvailableStores)
                return;
            wasPressedAvailableStores = true;
            try
            {
                // GPS is checked first, so if both flags were ever true, the GPS path would win.
                if(GpsChecked)
                {
                    var location = await LocationService.GetCurrentLocation();
                    // A null location ends the run silently, with no loading dialog and no alert.
                    // The finally block still clears the busy flag.
                    if (location != null)
                    {
                        // The loading dialog is shown only after a location exists, and every
                        // branch below hides it before alerting or navigating.
                        DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                        try
                        {
                            var parameters = new NearbyOutletParametersModel();
                            // Coordinates are sent as strings formatted with the invariant culture.
                            parameters.latitude = location.Latitude.ToString(CultureInfo.InvariantCulture);
                            parameters.longitude = location.Longitude.ToString(CultureInfo.InvariantCulture);
                            var _requestModel = new GetNearbyOutletsRequestModel();
                            _requestModel.action = Constants.GET_NEARBY_OUTLETS_ACTION;
                            _requestModel.parameters = parameters;
                            _requestModel.clientId = Constants.CLIENT_ID;
                            _requestModel.deviceId = Constants.DEVICE_ID;
                            _requestModel.deviceType = Constants.DEVICE_TYPE;
                            HttpResponseMessage httpResponseMessage = await ApiManager.GetNearbyOutlets(_requestModel);
                            // A null response and a non-success HTTP status both fall to the else
                            // branch and show the generic alert.
                            if (httpResponseMessage?.IsSuccessStatusCode == true)
                            {
                                // Hidden before deserializing, so the dialog is gone before any
                                // alert or page change.
                                DialogService.HideLoading();
                                var _responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<GetNearbyOutletsResponseModel>(httpResponseMessage);
                                if (_responseMessage?.IsSuccess == true)
                                {
                                    await NavigationService.NavigateToAsync<AvailabilityGpsNearbyStoresViewModel>(_responseMessage);
                                }
                                else
                                {
                                    await DialogService.ShowAlertAsync(_responseMessage.Error.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                                    // After the user dismisses the error alert, the same response
                                    // object is still passed to the nearby-stores page.
                                    await NavigationService.NavigateToAsync<AvailabilityGpsNearbyStoresViewModel>(_responseMessage);
                                }
                            }
                            else
                            {
                                DialogService.HideLoading();
                                await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Failures in the request, deserialization or navigation are caught
                            // here, so the user sees an alert.
                            DialogService.HideLoading();
                            await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                            TrackError(ex);
                        }
                    }
                }
                else if (ManualChecked)
                {
                   await NavigationService.NavigateToAsync<AvailabilityCheckerAddStoreLandingViewModel>();
                }
      
            }
            catch (Exception ex)
            {
                // Catches failures outside the inner block, such as fetching the location or the
                // manual navigation, and only tracks them without alerting the user.
                TrackError(ex);
            }
            finally
            {
                wasPressedAvailableStores = false;
            }
        }
        public async Task OnAppearing()
        {
            try
            {
                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }
}
