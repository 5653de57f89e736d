/*
 * Shows the stores near a location and lets the user continue to the availability check for those
 * stores. Initialize takes a nearby-outlets response with its location text. Later, picking a
 * search result or a location from the search popup calls GetNearbyStores. GetNearbyStores queries
 * the API by location id and assigns StoreList. The StoreList setter keeps
 * IsStoresAvailableToContinue and DescriptionLabelText in step with the list.
 * CheckAvailabilityAsync turns the stores into SelectedOutletModel entries and navigates to
 * AvailabilityCheckerViewModel with them.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    public class AvailabilityGpsNearbyStoresViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private ObservableCollection<Store> _storeList;
        public ObservableCollection<Store> StoreList
        {
            get
            {
                return _storeList;
            }
            // Turns an empty collection into null, so StoreList is either null or non-empty. For
            // example, assigning an empty collection makes the getter return null, sets
            // IsStoresAvailableToContinue to false and shows NO_STORES_FOUND.
            set
            {
                _storeList = value;

                if (_storeList == null)
                {                    
                    IsStoresAvailableToContinue = false;
                    DescriptionLabelText = Constants.NO_STORES_FOUND;
                }
                else if (_storeList.Count == 0)
                {
                    _storeList = null;
                    IsStoresAvailableToContinue = false;
                    DescriptionLabelText = Constants.NO_STORES_FOUND;
                }
                else
                {
                    IsStoresAvailableToContinue = true;
                    DescriptionLabelText = Constants.CLOSEST_STORES;
                }

                OnPropertyChanged(nameof(StoreList));
            }
        }

        private ObservableCollection<Outlet> _searchResults;
        public ObservableCollection<Outlet> SearchResults
        {
            get
            {
                return _searchResults;
            }
            set
            {
                this._searchResults = value;
                OnPropertyChanged(nameof(SearchResults));
            }
        }

        private object _selectedSearchItem;
        public object SelectedSearchItem
        {
            get
            {
                return _selectedSearchItem;
            }
            // Selecting an item shows its name as the location, hides the results and fetches
            // stores for its LocationId. If the value is not an Outlet, the name and the id are
            // null. GetNearbyStores is not awaited, so the setter returns before StoreList
            // changes.
            set
            {
                _selectedSearchItem = value;
                CurrentLocation = (_selectedSearchItem as Outlet)?.Name;
                ShowSearchResults = false;

                GetNearbyStores((_selectedSearchItem as Outlet)?.LocationId);

                OnPropertyChanged(nameof(SelectedSearchItem));
            }
        }


        double _storeListHeight;
        public double StoreListHeight
        {
            get
            {
                return _storeListHeight;
            }
            set
            {
                this._storeListHeight = value;
                OnPropertyChanged(nameof(StoreListHeight));
            }
        }

        string _searchLocationName;
        public string SearchLocationName
        {
            get
            {
                return _searchLocationName;
            }
            // Non-blank text shows the search results; empty or whitespace-only text hides them.
            set
            {
                this._searchLocationName = value;
                OnPropertyChanged(nameof(SearchLocationName));

                ShowSearchResults = !string.IsNullOrWhiteSpace(_searchLocationName);

            }
        }

        bool _showSearchResults;
        /// <summary>
        /// Raises a change notification, so the view shows or hides the search results as soon as
        /// the value changes.
        /// </summary>
        public bool ShowSearchResults
        {
            get
            {
                return _showSearchResults;
            }
            set
            {
                this._showSearchResults = value;
                OnPropertyChanged(nameof(ShowSearchResults));
            }
        }

        string _currentLocation;
        /// <summary>
        /// The location text on screen. It comes from the navigation data's AdditionalInfo, a
        /// selected outlet's Name, or the popup's search text.
        /// </summary>
        public string CurrentLocation
        {
            get
            {
                return _currentLocation;
            }

            set
            {
                this._currentLocation = value;
                OnPropertyChanged(nameof(CurrentLocation));
            }
        }

        public ICommand ContinueAvailabilityCheckingCommand { get; set; }

        bool _isStoresAvailableToContinue;
        public bool IsStoresAvailableToContinue
        {
            get
            {
                return _isStoresAvailableToContinue;
            }
            set
            {
                this._isStoresAvailableToContinue = value;
                OnPropertyChanged(nameof(IsStoresAvailableToContinue));
            }
        }

        string _descriptionLabelText;
        public string DescriptionLabelText
        {
            get
            {
                return _descriptionLabelText;
            }
            set
            {
                this._descriptionLabelText = value;
                OnPropertyChanged(nameof(DescriptionLabelText));
            }
        }


        public ICommand ScreenTapCommand { get; set; }
        public ICommand SearchLocationCommand { get; set; }

        /// <summary>
        /// A default instance that Initialize replaces. It is passed to base.Initialize even when
        /// no navigation data arrived.
        /// </summary>
        GetNearbyOutletsResponseModel navigationData = new GetNearbyOutletsResponseModel();

        public AvailabilityGpsNearbyStoresViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            ContinueAvailabilityCheckingCommand = new Command(async () => await CheckAvailabilityAsync());
            ScreenTapCommand = new Command(() => ScreenTapped());
            SearchLocationCommand = new Command(async () => await SearchLocationsAsync());
            // Starts false, so the bound continue state stays off until a non-empty store list is
            // assigned.
            IsStoresAvailableToContinue = false;
        }

        /// <summary>
        /// Runs synchronously and returns the base class task. A navigation object of the wrong
        /// type throws on the cast, which is caught and tracked.
        /// </summary>
        public override Task Initialize(object navData)
        {

            try
            {
                if (navData != null)
                {
                    navigationData = (GetNearbyOutletsResponseModel)navData;
                    StoreList = navigationData.Result;
                    CurrentLocation = navigationData.AdditionalInfo;
                    // These explicit assignments give the same values the StoreList setter
                    // derives: a non-empty Result enables continuing, while a null or empty one
                    // clears the list.
                    if (navigationData.Result != null && navigationData.Result?.Count != 0)
                    {
                        StoreList = navigationData.Result;
                        IsStoresAvailableToContinue = true;
                        DescriptionLabelText = Constants.CLOSEST_STORES;
                    }
                    else
                    {
                        StoreList = null;
                        IsStoresAvailableToContinue = false;
                        DescriptionLabelText = Constants.NO_STORES_FOUND;
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

            return base.Initialize(navigationData);
        }

        /// <summary>
        /// Does nothing when there are no stores. Each Store maps Id to OutletCode and Name to
        /// OutletName. The list is the navigation data that AvailabilityCheckerViewModel.Initialize
        /// casts to List&lt;SelectedOutletModel&gt;.
        /// </summary>
        private async Task CheckAvailabilityAsync()
        {
            try
            {
                if (StoreList?.Count > 0)
                {
                    List<SelectedOutletModel> selectedOutletModel = new List<SelectedOutletModel>();

                    foreach (Store store in StoreList)
                    {
                        selectedOutletModel.Add(new SelectedOutletModel()
                        {
                            OutletCode = store.Id,
                            OutletName = store.Name
                        });
                    }                  
                    await NavigationService.NavigateToAsync<AvailabilityCheckerViewModel>(selectedOutletModel);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Opens the search popup and gives it LocationSelectedCallback to call with the chosen
        /// outlet and the search text.
        /// </summary>
        private async Task SearchLocationsAsync()
        {
            try
            {
                LocationSearchNavigationData navigationData = new LocationSearchNavigationData(LocationSelectedCallback);
                await NavigationService.NavigateToPopupAsync<NearbyLocationSearchPopupViewModel>(navigationData);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// The search text always replaces CurrentLocation. A null outlet leaves the store list
        /// unchanged. Awaiting Task.CompletedTask keeps the method async to match the
        /// Func&lt;Outlet, string, Task&gt; callback type.
        /// </summary>
        private async Task LocationSelectedCallback(Outlet outlet, string searchText)
        {
            try
            {
                CurrentLocation = searchText;

                if (outlet != null) GetNearbyStores(outlet.LocationId);

                await Task.CompletedTask;
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
               

        /// <summary>
        /// Sends empty latitude and longitude, so only the location id identifies the place. Every
        /// failure path, including exceptions, sets StoreList to null, which shows NO_STORES_FOUND
        /// and hides loading.
        /// </summary>
        private async void GetNearbyStores(string selectedLocationId)
        {
            try
            {
                DialogService.ShowLoading(message: Constants.DIALOG_SERVICE_LOADING, maskType: Constants.DEFAULT_MASK_TYPE);

                NearbyOutletParametersModel nearbyOutletParametersModel = new NearbyOutletParametersModel
                {                    
                    latitude = string.Empty,
                    longitude = string.Empty,
                    locationId = selectedLocationId
                };

                GetNearbyOutletsRequestModel nearByOutletsReq = new GetNearbyOutletsRequestModel
                {
                    action = Constants.GET_NEARBY_OUTLETS_ACTION,
                    parameters = nearbyOutletParametersModel,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };

                var result = await ApiManager.GetNearbyOutlets(nearByOutletsReq);
                if (result?.IsSuccessStatusCode == true)
                {
                    DialogService.HideLoading();
                    var response = await ApiResponseDeserializer.GetResponseDeserialized<GetNearbyOutletsResponseModel>(result);
                    // Only a successful result with at least one store fills the list; a
                    // successful but empty result also clears it.
                    if (response.IsSuccess)
                    {
                        DialogService.HideLoading();
                        if (response?.Result?.Count > 0)
                        {                            
                            StoreList = response?.Result;
                        }
                        else
                        {
                            StoreList = null;
                        }
                    }
                    else
                    {
                        StoreList = null;
                        DialogService.HideLoading();
                    }
                }
                else
                {
                    StoreList = null;
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                StoreList = null;
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// Hides the search results without clearing the typed text.
        /// </summary>
        private void ScreenTapped()
        {
            ShowSearchResults = false;
        }

    }
}
