/*
 * Backs a popup that searches outlets by text and returns the chosen one to the page that opened
 * it. Typing updates CurrentLocation, and its setter starts a search when the new text is longer
 * than the old. The search command starts one directly with the given text. Each search sends the
 * text and the last known coordinates through ApiManager and puts the returned outlets in
 * SearchResults. Picking an outlet passes it and its name to the callback taken from the
 * navigation data in Initialize, then closes the popup.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{

    public class NearbyLocationSearchPopupViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives the chosen outlet and its name. It stays null unless the navigation data was a
        /// LocationSearchNavigationData, in which case selecting only closes the popup.
        /// </summary>
        public Func<Outlet, string, Task> Callback;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private ObservableCollection<Outlet> _searchResults;
        private string _currentLocation;
        public ObservableCollection<Outlet> SearchResults
        {
            get
            {
                return _searchResults;
            }
            set
            {
                _searchResults = value;
                OnPropertyChanged("SearchResults");
            }
        }
        public string CurrentLocation
        {
            set
            {
                // The first assignment only stores the value and never searches, even if it is
                // non-empty.
                if (_currentLocation == null)
                {
                    _currentLocation = value;
                    OnPropertyChanged("CurrentLocation");
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        // A search runs only when text grows. Going from "caf" to "cafe" searches,
                        // while deleting back to "ca" or pasting text of equal length does not.
                        if (_currentLocation?.Length < value.Length)
                        {
                            // Not awaited, so each keystroke starts its own request, and
                            // SearchResults ends up holding whichever response arrives last.
                            SuggestLocationsAsync(value);
                        }
                    }
                    _currentLocation = value;
                    OnPropertyChanged("CurrentLocation");
                }
            }
            get
            {
                return _currentLocation;
            }
        }
        public ICommand SearchForLocationCommand { get; set; }
        public ICommand LocationSelectedCommand { get; set; }
        public NearbyLocationSearchPopupViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            SearchForLocationCommand = new Command((searchString) =>
            {
                // A null parameter converts to an empty string, which SuggestLocationsAsync
                // ignores.
                SuggestLocationsAsync(Convert.ToString(searchString));
            });
            LocationSelectedCommand = new Command<Outlet>(async (location) => await LocationSelectedAsync(location));
        }

        public override Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData is LocationSearchNavigationData)
                {
                    Callback = (navigationData as LocationSearchNavigationData)?.Callback;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            return base.Initialize(navigationData);
        }

        private async Task LocationSelectedAsync(Outlet location)
        {
            try
            {
                // The Task the callback returns is not awaited, so the popup closes without
                // waiting for the caller's work.
                Callback?.Invoke(location, location?.Name);
                // Passing true animates the popup as it closes.
                await PopupNavigation.Instance.PopAsync(true);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// Declared async void, so callers cannot await it, and all failures are handled inside
        /// with an alert. Blank or whitespace text does nothing.
        /// </summary>
        private async void SuggestLocationsAsync(string searchText)
        {
            if (!string.IsNullOrWhiteSpace(searchText))
            {
                try
                {
                    // This is the last known location, not a fresh fix, and it can be null.
                    var location = await LocationHelper.GetLastKnownLocation();
                    var parameters = new SearchOutletParametersModel();
                    parameters.searchText = searchText;
                    parameters.requiredCount = Constants.SEARCH_OUTLETS_REQUIRED_COUNT;
                    // A double's invariant string is never empty, so only a null location sends
                    // empty coordinates, and the search then goes without a position.
                    parameters.latitude = location == null || string.IsNullOrEmpty(location.Latitude.ToString(CultureInfo.InvariantCulture)) ? string.Empty : location.Latitude.ToString(CultureInfo.InvariantCulture);
                    parameters.longitude = location == null || string.IsNullOrEmpty(location.Longitude.ToString(CultureInfo.InvariantCulture)) ? string.Empty : location.Longitude.ToString(CultureInfo.InvariantCulture);
                    var _requestModel = new SearchOutletsRequestModel();
                    _requestModel.action = Constants.SEARCH_OUTLETS_ACTION;
                    _requestModel.parameters = parameters;
                    _requestModel.clientId = Constants.CLIENT_ID;
                    _requestModel.deviceId = Constants.DEVICE_ID;
                    _requestModel.deviceType = Constants.DEVICE_TYPE;

                    HttpResponseMessage httpResponseMessage = await ApiManager.SearchNearbyOutlets(_requestModel);
                    if (httpResponseMessage?.IsSuccessStatusCode == true)
                    {
                        var responseMessage = await ApiResponseDeserializer.GetResponseDeserialized<SearchOutletsResponseModel>(httpResponseMessage);
                        if (responseMessage.IsSuccess)
                        {
                            // Replaces the whole collection, which raises a single change
                            // notification for the list.
                            SearchResults = responseMessage?.Result;
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(responseMessage.Error.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                        }
                    }
                    else
                    {
                        // A null response or a non-success HTTP status shows the generic alert and
                        // leaves the old results in place.
                        await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }
                catch (Exception ex)
                {
                    await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    TrackError(ex);
                }
            }
        }
    }


}
