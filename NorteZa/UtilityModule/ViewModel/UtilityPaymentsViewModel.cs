/*
 * Drives the utility payments start page. Initialize fills the utility types, payment modes and
 * mode details from navigation data, else from the app-level collections. It calls the server only
 * when the types are still empty, then counts the saved payments for the badge. Tapping a type
 * passes that type's own modes plus all mode details to the details page. Opening My Payments
 * passes a callback that reloads the badge count, and the remaining commands only navigate.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.Common;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UtilityModule.Model;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    /// <summary>
    /// Utility payments start page: the utility types (navigation data: UtilitiesNavData, else the
    /// app-level collections, else the initial utility data call), and the saved payments count.
    /// </summary>
    public class UtilityPaymentsViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;
        /// <summary>
        /// Blocks a second type tap while its navigation is running; reset in finally.
        /// </summary>
        private bool wasPressed;

        /// <summary>
        /// Starts empty so Initialize can test Count to decide whether the server must be asked.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> _utilityTypes = new ObservableCollection<ReferenceDataResult>();
        public ObservableCollection<ReferenceDataResult> UtilityTypes
        {
            get { return _utilityTypes; }
            set
            {
                _utilityTypes = value;
                OnPropertyChanged(nameof(UtilityTypes));
            }
        }

        /// <summary>
        /// Plain properties with no change notification; SetData replaces them and
        /// ExecuteUtilityTypeTapped reads them.
        /// </summary>
        public ObservableCollection<PaymentModesResultModel> PaymentModes { get; set; } = new ObservableCollection<PaymentModesResultModel>();
        public ObservableCollection<PaymentModeDetailsResultModel> PaymentModeDetails { get; set; } = new ObservableCollection<PaymentModeDetailsResultModel>();

        public Color PageBackgroundColor { get; set; } = Color.FromHex("#60ba46");
        public double ViewHeight { get; set; } = 120;

        /// <summary>
        /// Text for the badge; starts at "0" and is rewritten by LoadPaymentsCount.
        /// </summary>
        private string _cartCount = "0";
        public string CartCount
        {
            get { return _cartCount; }
            set
            {
                _cartCount = value;
                OnPropertyChanged(nameof(CartCount));
            }
        }

        private bool _isCartCountVisible;
        public bool IsCartCountVisible
        {
            get { return _isCartCountVisible; }
            set
            {
                _isCartCountVisible = value;
                OnPropertyChanged(nameof(IsCartCountVisible));
            }
        }

        public ICommand NavigateBackCommand { get; set; }
        public ICommand HomeCommandClicked { get; set; }
        public ICommand UtilityTypeItemTappedCommand { get; set; }
        public ICommand MyPaymentsCommand { get; set; }
        public ICommand MyTemplatesCommand { get; set; }
        public ICommand MyTransactionsCommand { get; set; }

        public UtilityPaymentsViewModel(IApiResponseDeserializer apiResponseDeserializer,
            IViewModelRepositoryService<MyPaymentsRepositoryService> myPaymentsRepository)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            MyPaymentsRepository = myPaymentsRepository;
            NavigateBackCommand = new Command(async () => await NavigationService.PopAsync(true));
            HomeCommandClicked = new Command(async () => await NavigationService.NavigateToHomePage());
            UtilityTypeItemTappedCommand = new Command<ReferenceDataResult>(async (type) => await ExecuteUtilityTypeTapped(type));
            // The callback goes along as navigation data; invoking it reloads the saved payments
            // count for the badge.
            MyPaymentsCommand = new Command(async () => await NavigationService.NavigateToAsync<MyPaymentsViewModel>((Action)LoadPaymentsCountCallback));
            MyTemplatesCommand = new Command(async () => await NavigationService.NavigateToAsync<MyTemplatesViewModel>());
            MyTransactionsCommand = new Command(async () => await NavigationService.NavigateToAsync<MyTransactionViewModel>());
        }

        /// <summary>
        /// Errors from any step are tracked here; a throw while applying the data skips both the
        /// server call and the count.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Navigation data wins even with empty collections; the app-level collections are
                // used only when that data is absent and they hold at least one type.
                if (navigationData is UtilitiesNavData data)
                {
                    SetData(data.UtilityPayments, data.PaymentModes, data.PaymentModeDetails);
                }
                else if (AppLevelCollections.UtilityPayments?.Count > 0)
                {
                    SetData(AppLevelCollections.UtilityPayments, AppLevelCollections.PaymentModes, AppLevelCollections.PaymentModeDetails);
                }
                // Whichever source was used, an empty type list still triggers the server call,
                // e.g. UtilitiesNavData with zero or null types.
                if (UtilityTypes.Count == 0)
                {
                    await LoadUtilityData();
                }
                // Runs after the data load even when that load failed, since LoadUtilityData
                // catches its own errors.
                await LoadPaymentsCount();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Null sources become empty collections; the inputs are copied into new
        /// ObservableCollections, and only UtilityTypes raises a change notification.
        /// </summary>
        private void SetData(IEnumerable<ReferenceDataResult> types, IEnumerable<PaymentModesResultModel> modes, IEnumerable<PaymentModeDetailsResultModel> details)
        {
            UtilityTypes = new ObservableCollection<ReferenceDataResult>(types ?? new List<ReferenceDataResult>());
            PaymentModes = new ObservableCollection<PaymentModesResultModel>(modes ?? new List<PaymentModesResultModel>());
            PaymentModeDetails = new ObservableCollection<PaymentModeDetailsResultModel>(details ?? new List<PaymentModeDetailsResultModel>());
        }

        /// <summary>
        /// Reads the utility types, payment modes and their details with the initial utility data call.
        /// </summary>
        private async Task LoadUtilityData()
        {
            try
            {
                // The loading dialog is hidden right after the call returns and again in catch, so
                // it does not stay up if the call or the deserializing throws.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var request = new UtilityInitialDataRequestModel
                {
                    type = Constants.UTILITY_INITIAL_DATA_TYPE,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var response = await ApiManager.GetInitialUtilityData(request);
                DialogService.HideLoading();
                // A failed HTTP status or a null response shows no alert and leaves the current
                // collections unchanged.
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<UtilityInitialDataResponseModel>(response);
                    if (result?.isSuccess == true && result.result != null)
                    {
                        // The server's payment categories become the utility types.
                        SetData(result.result.paymentCategories, result.result.paymentModes, result.result.paymentModeDetails);
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(result?.error?.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        private async Task ExecuteUtilityTypeTapped(ReferenceDataResult utilityType)
        {
            // A null tap, or one made while a navigation is running, is ignored.
            if (utilityType == null || wasPressed)
                return;
            wasPressed = true;
            try
            {
                // The category's page lists the category's own payment modes.
                var modes = new ObservableCollection<PaymentModesResultModel>(PaymentModes.Where(m => m.categoryId == utilityType.id));
                // Only the modes are filtered by category; every mode detail goes along, e.g. a
                // type with id 3 gets just the modes whose categoryId is 3.
                var navData = new UtilityPaymentModesNavData(utilityType, modes, PaymentModeDetails);
                await NavigationService.NavigateToAsync<UtilityPaymentsDetailsViewModel>(navData);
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
        /// async void because the callback is passed as an Action; LoadPaymentsCount catches its
        /// own exceptions, so none escape this method.
        /// </summary>
        private async void LoadPaymentsCountCallback()
        {
            await LoadPaymentsCount();
        }

        /// <summary>
        /// The badge shows how many payments are saved on the device.
        /// </summary>
        private async Task LoadPaymentsCount()
        {
            try
            {
                // A null or differently typed result counts as zero saved payments.
                var records = await MyPaymentsRepository.GetAllRecords() as List<MyPaymentsTable>;
                var count = records?.Count ?? 0;
                CartCount = count.ToString();
                // The badge is hidden when nothing is saved, e.g. a count of 0 shows no badge
                // while 2 shows "2".
                IsCartCountVisible = count > 0;
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }

    /// <summary>
    /// Utility types with all payment modes and mode details, handed to the utility payments page.
    /// </summary>
    public class UtilitiesNavData
    {
        public ObservableCollection<ReferenceDataResult> UtilityPayments { get; set; }
        public ObservableCollection<PaymentModesResultModel> PaymentModes { get; set; }
        public ObservableCollection<PaymentModeDetailsResultModel> PaymentModeDetails { get; set; }

        /// <summary>
        /// Stores the three collections as given, without copying; Initialize copies them through
        /// SetData.
        /// </summary>
        public UtilitiesNavData(ObservableCollection<ReferenceDataResult> utilityPayments,
            ObservableCollection<PaymentModesResultModel> paymentModes,
            ObservableCollection<PaymentModeDetailsResultModel> paymentModeDetails)
        {
            UtilityPayments = utilityPayments;
            PaymentModes = paymentModes;
            PaymentModeDetails = paymentModeDetails;
        }
    }
}
