/*
 * Backs a page that shows the payment modes of one utility type and a badge counting the stored
 * "my payments" records. Initialize takes a UtilityPaymentModesNavData from navigation, refreshes
 * the badge from the payments repository and then copies the utility's name, description and
 * payment modes into bindable properties. Tapping a mode looks up its matching details record and
 * navigates forward with a PaymentDetailsNavData whose callback refreshes the badge again. Going
 * to the payments list passes a callback to the same end. Going back pops the page and then calls
 * the refresh callback that the previous page supplied.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    /// <summary>
    /// Every property setter raises OnPropertyChanged so the bound page updates. The navigation
    /// state in UtilityData is shared by the back command, SetData and the tap handler.
    /// </summary>
    public class UtilityPaymentsDetailsViewModel : BaseViewModel
    {
        readonly protected IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;
        private double viewHeight;
        private string _utilityTitle;

        public ICommand NavigateBackCommand { set; get; }
        public ICommand UtilityItemTappedCommand { set; get; }
        public ICommand MyPaymentsTappedCommand { set; get; }
        public ICommand HomeCommandClicked { set; get; }

        private string _streetName = "";
        private string _city = "";
        private bool isPaymentsCountVisible;
        public int PaymentsItemCount { 
            get => paymentsItemCount; 
            set 
            {
                paymentsItemCount = value;
                OnPropertyChanged(nameof(PaymentsItemCount));
            } 
        }
        public bool IsPaymentsCountVisible 
        { 
            get => isPaymentsCountVisible; 
            set 
            {
                 isPaymentsCountVisible = value;
                OnPropertyChanged(nameof(IsPaymentsCountVisible));
            } 
        }
        private string _searchString = "";
        private int _selectedIndex;
        private int paymentsItemCount;
        /// <summary>
        /// These flags drop repeated taps while a navigation is still being awaited. Each is
        /// cleared in a finally block, so later taps work again after an error or an early return.
        /// </summary>
        private bool wasPressedUtilityTapped = false;
        private bool wasPressedMyPayments = false;
        private UtilityPaymentModesNavData UtilityData;
        private string _subText;

        public string SubText
        {
            get { return _subText; }
            set
            {
                _subText = value;
                OnPropertyChanged(nameof(SubText));
            }
        }
        public string UtilityTitle
        {
            get { return _utilityTitle; }
            set
            {
                _utilityTitle = value;
                OnPropertyChanged(nameof(UtilityTitle));
            }
        }
        private ObservableCollection<PaymentModesResultModel> _paymentModes;
        public ObservableCollection<PaymentModesResultModel> PaymentModes
        {
            get
            {
                return _paymentModes;
            }
            set
            {
                _paymentModes = value;
                OnPropertyChanged(nameof(PaymentModes));
            }
        }
        /// <summary>
        /// PageBackgroundColor raises a change notification only when the new value differs from
        /// the stored one.
        /// </summary>
        private Color _pageBackgroundColor = Color.FromHex("#60ba46");
        public Color PageBackgroundColor
        {
            get { return _pageBackgroundColor; }
            set
            {
                if (_pageBackgroundColor != value)
                {
                    _pageBackgroundColor = value;
                    OnPropertyChanged(nameof(PageBackgroundColor));
                }
            }
        }
        public double ViewHeight
        {
            get { return viewHeight; }
            set
            {
                viewHeight = value;
                OnPropertyChanged(nameof(ViewHeight));
            }
        }
        private string loadingImage;
        public string LoadingImage
        {
            get { return loadingImage; }
            set
            {
                loadingImage = value;
                OnPropertyChanged(nameof(LoadingImage));
            }
        }


        public UtilityPaymentsDetailsViewModel(IApiResponseDeserializer _apiResponseDeserializer, IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository,
            IViewModelRepositoryService<MyPaymentsRepositoryService> _MyPaymentsRepository)
        {
            try
            {
                // The height is a third of the device width after a 30-unit margin: a width of 390
                // gives (390 - 30) / 3 = 120.
                ViewHeight = (App.DeviceWidth - 30) / 3;
                ApiResponseDeserializer = _apiResponseDeserializer;
                CartItemsRepository = _CartItemsRepository;
                MyPaymentsRepository = _MyPaymentsRepository;
                // The page is popped before the previous page's refresh callback runs, so that
                // page reloads only once it is shown again. The null-conditional call skips the
                // refresh when the caller set no callback.
                NavigateBackCommand = new Command(async () => {
                    await NavigationService.PopAsync(true);
                    UtilityData.RefreshCallbackCart?.Invoke();
                });
                UtilityItemTappedCommand = new Command<PaymentModesResultModel>(PerformUtilityTapped);
                MyPaymentsTappedCommand = new Command(GotToMyPayments);
                HomeCommandClicked = new Command(async () => {
                    await NavigateToHome();
                });
                // Any exception thrown while the constructor wires up state is passed to
                // TrackError instead of escaping to the code that creates the view model.
                LoadData();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        /// <summary>
        /// RefreshData is async void so it fits the Action signature of
        /// PaymentDetailsNavData.Callback.
        /// </summary>
        async void RefreshData() {
            await LoadMyPayments();
        }
        public override async Task Initialize(object navigationData)
        {
            try
            {

                // The thumbnail from settings replaces LoadingImage only when it is neither null
                // nor empty. Otherwise LoadingImage keeps its current value.
                if (!string.IsNullOrEmpty(Helpers.Settings.Settings.defaultUtilityThumbnail))
                {
                    LoadingImage = Helpers.Settings.Settings.defaultUtilityThumbnail;
                }

                if (navigationData != null)
                {
                    // The "as" cast yields null when navigationData is of some other type, and
                    // UtilityData is then null. SetData checks for that and leaves the title,
                    // subtext and modes unset.
                    UtilityPaymentModesNavData _utilityData = navigationData as UtilityPaymentModesNavData;
                    UtilityData = _utilityData;
                }

                
                 // The badge count is awaited first, and the utility fields are filled in after
                 // it.
                 await LoadMyPayments();
                SetData();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }

        }
        void SetData() {
            try
            {
                if (UtilityData != null)
                {
                    // Name and description come from the utility's reference data. PaymentModes is
                    // replaced only when the navigation data carries a non-null collection.
                    UtilityTitle = UtilityData.UtilityType.name;
                    SubText = UtilityData.UtilityType.description;
                    if (UtilityData.PaymentModes != null)
                    {
                        PaymentModes = UtilityData.PaymentModes;
                    }

                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }


        async void GotToMyPayments()
        {
            if (wasPressedMyPayments)
                return;

            wasPressedMyPayments = true;
            try
            {
                // The callback is handed to the payments page so that it can refresh this page's
                // badge count.
                Action callback = LoadMyPaymentsCallback;
                await NavigationService.NavigateToAsync<MyPaymentsViewModel>(callback);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedMyPayments = false;
            }
        }
        async Task NavigateToHome() {
            await base.NavigationService.NavigateToHomePage();
        }

        /// <summary>
        /// The whole reload is wrapped in try/catch because an exception leaving an async void
        /// method is not returned to whoever invoked the callback.
        /// </summary>
        async void LoadMyPaymentsCallback()
        {
            try
            {
                await LoadMyPayments();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        void LoadData() {
            
        }

        async void PerformUtilityTapped(PaymentModesResultModel paymentMode)
        {
            if (wasPressedUtilityTapped)
                return;

            wasPressedUtilityTapped = true;
            try
            {
                // Guest users see the guest popup and are not sent on. The finally block still
                // resets the tap flag.
                if (AuthService.IsGuest())
                {
                    await GuestUserPopupService.GuestuserPopup();
                    return;
                }
                // The details record can be null, for example when no entry matches the tapped
                // mode. It is passed on as null in that case.
                var paymentModedetail = GetPaymentModeDetailsForUtility(paymentMode);
                var paymentModesNavData = new PaymentDetailsNavData(UtilityData.UtilityType, paymentMode, paymentModedetail);
                // When the next page calls this callback, the badge count reloads after a payment
                // has been added.
                paymentModesNavData.Callback = RefreshData;
                await NavigationService.NavigateToAsync<UtilityAddToPaymentViewModel>(paymentModesNavData);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedUtilityTapped = false;
            }
        }

        /// <summary>
        /// Returns the first details record whose paymentModeId equals the tapped mode's id. It
        /// returns null when the mode, UtilityData or its details list is null, when the list is
        /// empty, or when nothing matches. Exceptions are logged and then thrown again, which
        /// leaves PerformUtilityTapped's own catch to handle them.
        /// </summary>
        PaymentModeDetailsResultModel GetPaymentModeDetailsForUtility(PaymentModesResultModel paymentType) {
            try
            {
                if (paymentType != null && UtilityData != null && UtilityData.PaymentModeDetails != null && UtilityData.PaymentModeDetails.Count > 0)
                {
                    return UtilityData.PaymentModeDetails.Where(ut => ut.paymentModeId == paymentType.id).FirstOrDefault();
                }
                return null;
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }
        public async Task LoadMyPayments()
        {
            try
            {
                // A null result leaves both the count and the visibility unchanged.
                var result = await MyPaymentsRepository.GetAllRecords();
                if (result != null)
                {
                    // The repository result is cast to List<MyPaymentsTable>. A result of any
                    // other type throws here and is caught below.
                    var data = (System.Collections.Generic.List<MyPaymentsTable>)result;
                    if (data.Count > 0)
                    {
                        // For example, three stored rows set PaymentsItemCount to 3 and show the
                        // badge. With zero rows only the visibility is cleared, and the count
                        // keeps its previous value.
                        PaymentsItemCount = data.Count;
                        IsPaymentsCountVisible = true;
                    }
                    else
                    {
                        IsPaymentsCountVisible = false;
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }
    /// <summary>
    /// Carries the tapped payment mode, its matching details record (possibly null) and the utility
    /// category to the add-to-payment page. Callback is set after construction and lets that page
    /// ask this one to refresh.
    /// </summary>
    public class PaymentDetailsNavData
    {
        public PaymentModesResultModel PaymentMode { get; set; }
        public PaymentModeDetailsResultModel PaymentModeDetails { get; set; }
        public ReferenceDataResult UtilityCategory { get; set; }

        public Action Callback { get; set; }
        public PaymentDetailsNavData(ReferenceDataResult utilityCategory, PaymentModesResultModel paymentType, 
        PaymentModeDetailsResultModel paymentModesDetails)
        {
            UtilityCategory = utilityCategory;
            PaymentMode = paymentType;
            PaymentModeDetails = paymentModesDetails;
        }
    }
    /// <summary>
    /// Carries the utility type, its payment modes and their details into this view model.
    /// RefreshCallbackCart is optional and runs after the back navigation finishes.
    /// </summary>
    public class UtilityPaymentModesNavData
    {
        public ReferenceDataResult UtilityType { get; set; }
        public ObservableCollection<PaymentModesResultModel> PaymentModes { get; set; }
        public ObservableCollection<PaymentModeDetailsResultModel> PaymentModeDetails { get; set; }//for UtilityAddToPaymentViewModel

        public Action RefreshCallbackCart { set; get; }

        public UtilityPaymentModesNavData(ReferenceDataResult utilityType, ObservableCollection<PaymentModesResultModel> paymentTypes,
        ObservableCollection<PaymentModeDetailsResultModel> paymentModesDetails)
        {

            UtilityType = utilityType;
            PaymentModes = paymentTypes;
            PaymentModeDetails = paymentModesDetails;
        }
    }
}
