/*
 * Initialize loads the city list, choosing a city loads that city's outlets, and choosing a store
 * adds it to the store list held by the availability service before returning to the previous
 * page. Both lists come through LoadReferenceData, which wraps GetReferenceData in a loading
 * dialog and returns an empty collection on any failure, so the pickers never bind to null.
 * Because the chosen stores are kept on the service and not on this view model, they outlast this
 * page.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    /// <summary>
    /// Picks a city, then one of its stores (reference data), and adds the store to the stores
    /// the availability service holds.
    /// </summary>
    public class AvailabilityCheckerAddNewStoreViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Owner of AvailabilityStoresList, the store list that ExecuteSelectStore adds to.
        /// </summary>
        private readonly IAvailabilityAPIService AvailabilityAPIService;

        public string PageTitle { get; set; } = "Add Store";

        /// <summary>
        /// Starts out empty rather than null, so the picker has something to bind to before
        /// Initialize finishes.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> _cityList = new ObservableCollection<ReferenceDataResult>();
        public ObservableCollection<ReferenceDataResult> CityList
        {
            get { return _cityList; }
            set
            {
                _cityList = value;
                OnPropertyChanged(nameof(CityList));
            }
        }

        private ObservableCollection<ReferenceDataResult> _outletList = new ObservableCollection<ReferenceDataResult>();
        public ObservableCollection<ReferenceDataResult> OutletList
        {
            get { return _outletList; }
            set
            {
                _outletList = value;
                OnPropertyChanged(nameof(OutletList));
            }
        }

        /// <summary>
        /// Typed as object and read through an as cast, so a selection that is not a
        /// ReferenceDataResult counts as no city.
        /// </summary>
        private object _selectedCity;
        public object SelectedCity
        {
            get { return _selectedCity; }
            set
            {
                _selectedCity = value;
                OnPropertyChanged(nameof(SelectedCity));
            }
        }

        private object _selectedSuburb;
        public object SelectedSuburb
        {
            get { return _selectedSuburb; }
            set
            {
                _selectedSuburb = value;
                OnPropertyChanged(nameof(SelectedSuburb));
            }
        }

        private bool _isVisibleCityError;
        public bool IsVisibleCityError
        {
            get { return _isVisibleCityError; }
            set
            {
                _isVisibleCityError = value;
                OnPropertyChanged(nameof(IsVisibleCityError));
            }
        }

        private bool _isVisibleSuburbError;
        public bool IsVisibleSuburbError
        {
            get { return _isVisibleSuburbError; }
            set
            {
                _isVisibleSuburbError = value;
                OnPropertyChanged(nameof(IsVisibleSuburbError));
            }
        }

        public ICommand ICommandNavigateBack { get; set; }
        public ICommand ICommandSelectStore { get; set; }
        /// <summary>
        /// Runs ExecuteCitySelected, which reloads OutletList for the current SelectedCity.
        /// </summary>
        public ICommand SelectBySelection_BehaviorSuburb { get; set; }

        public AvailabilityCheckerAddNewStoreViewModel(IApiResponseDeserializer apiResponseDeserializer, IAvailabilityAPIService availabilityAPIService)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            AvailabilityAPIService = availabilityAPIService;
            ICommandNavigateBack = new Command(async () => await NavigationService.PopAsync(true));
            ICommandSelectStore = new Command(async () => await ExecuteSelectStore());
            SelectBySelection_BehaviorSuburb = new Command(async () => await ExecuteCitySelected());
        }

        public override async Task Initialize(object navigationData)
        {
            // Cities are requested with an empty parentId; if the call fails, CityList becomes an
            // empty list.
            CityList = await LoadReferenceData(Constants.REF_CITY, "");
        }

        private async Task ExecuteCitySelected()
        {
            // The old store choice belongs to the previous city's outlets, so it is cleared first;
            // otherwise a store from the old city could still be added.
            SelectedSuburb = null;
            var city = SelectedCity as ReferenceDataResult;
            // With no city (or a non-ReferenceDataResult value), the error shows and the outlets
            // are emptied without an API call.
            IsVisibleCityError = city == null;
            OutletList = city == null
                ? new ObservableCollection<ReferenceDataResult>()
                : await LoadReferenceData("Outlets", city.id);
        }

        /// <summary>
        /// Adds the chosen store (once) and goes back to the store list.
        /// </summary>
        private async Task ExecuteSelectStore()
        {
            var store = SelectedSuburb as ReferenceDataResult;
            // Both flags are set before the early return, so an empty form shows both errors at
            // once.
            IsVisibleCityError = SelectedCity == null;
            IsVisibleSuburbError = store == null;
            if (IsVisibleCityError || IsVisibleSuburbError)
                return;
            // The shared list is created on first use; after that, later stores are appended to
            // the same instance.
            if (AvailabilityAPIService.AvailabilityStoresList == null)
            {
                AvailabilityAPIService.AvailabilityStoresList = new ObservableCollection<ReferenceDataResult>();
            }
            // Duplicates are matched by id: picking store "7" twice leaves one entry, kept at its
            // first position.
            if (!AvailabilityAPIService.AvailabilityStoresList.Any(o => o.id == store.id))
            {
                AvailabilityAPIService.AvailabilityStoresList.Add(store);
            }
            // The page closes only after a valid choice; when a flag is set it stays open showing
            // the errors.
            await NavigationService.PopAsync(true);
        }

        /// <summary>
        /// Reads one type of reference data (cities, or the stores of a city) through GetReferenceData.
        /// </summary>
        private async Task<ObservableCollection<ReferenceDataResult>> LoadReferenceData(string type, string parentId)
        {
            try
            {
                // The loading dialog is hidden on both the normal path and the exception path.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var request = new ReferenceDataRequest
                {
                    type = type,
                    parentId = parentId,
                    deliveryAddressId = "",
                    storeId = "",
                    isActive = true,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var response = await ApiManager.GetReferenceData(request);
                DialogService.HideLoading();
                // A non-success HTTP status skips to the empty result with no alert.
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<CityResponseModel>(response);
                    // A body can report isSuccess false even on a successful HTTP status; that
                    // case, and a missing result, lead to the alert below.
                    if (result?.isSuccess == true && result.result != null)
                    {
                        return new ObservableCollection<ReferenceDataResult>(result.result);
                    }
                    // The error message may be null when the body or its error object is missing.
                    await DialogService.ShowAlertAsync(result?.Error?.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                // Exceptions from the request or the deserialising are passed to TrackError, and
                // no alert is shown.
                TrackError(ex);
            }
            // Shared fallback for every failure path, so callers can assign the result directly.
            return new ObservableCollection<ReferenceDataResult>();
        }
    }
}
