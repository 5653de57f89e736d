/*
 * Takes either a SelectCardPaymentModel or a bare CartAmountSummaryModel as navigation data, so
 * navData and its CartData always exist after Initialize. It then loads the refund options and
 * today's pickup slots in that order. A new date re-runs the slot load through
 * DateSelectedCommand. Next validates the fields, writes them onto navData.CartData and navigates
 * to the card payment selection with that same navData.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.RefundOptionPage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Click and collect checkout: who collects (name, phone), the pickup day and time slot, a note
    /// and the refund method. Next goes on to the card payment with the cart amounts filled in.
    /// </summary>
    public class CheckoutClickNCollectViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Not null once Initialize has run; ExecuteNext relies on this.
        /// </summary>
        private SelectCardPaymentModel navData;
        private string _name;
        private string _phoneNumber;
        private string _notes;
        /// <summary>
        /// Pickup starts on today, so the first slot load is for today.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;
        private ObservableCollection<string> _timeSlots = new ObservableCollection<string>();
        private string _selectedTimeSlot;
        private ObservableCollection<RefundDataResult> _refundList = new ObservableCollection<RefundDataResult>();
        private RefundDataResult _selectedRefund;
        private bool _isNameError;
        private bool _isMobileError;
        private bool _isTimeError;
        private bool _isRefundError;
        private bool wasPressed;

        public CheckoutClickNCollectViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            DateSelectedCommand = new Command(async () => await LoadTimeSlotsAsync());
            ICommandNext = new Command(async () => await ExecuteNext());
        }

        #region Properties

        public ICommand DateSelectedCommand { get; set; }
        public ICommand ICommandNext { get; set; }

        /// <summary>
        /// The picker allows today through seven days ahead, eight selectable days in all.
        /// </summary>
        public DateTime PropertyMinimumDate => DateTime.Today;
        public DateTime PropertyMaximumDate => DateTime.Today.AddDays(7);

        public string Name { get { return _name; } set { _name = value; OnPropertyChanged(); } }
        public string PhoneNumber { get { return _phoneNumber; } set { _phoneNumber = value; OnPropertyChanged(); } }
        public string Notes { get { return _notes; } set { _notes = value; OnPropertyChanged(); } }

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set { _selectedDate = value; OnPropertyChanged(); }
        }

        public ObservableCollection<string> TimeSlots { get { return _timeSlots; } set { _timeSlots = value; OnPropertyChanged(); } }

        public string SelectedTimeSlot
        {
            get { return _selectedTimeSlot; }
            // Picking a slot clears its error. Resetting it to null before a reload clears the
            // error too.
            set { _selectedTimeSlot = value; OnPropertyChanged(); IsTimeError = false; }
        }

        public ObservableCollection<RefundDataResult> RefundList { get { return _refundList; } set { _refundList = value; OnPropertyChanged(); } }

        public RefundDataResult SelectedRefund
        {
            get { return _selectedRefund; }
            // Choosing a refund method clears its error flag.
            set { _selectedRefund = value; OnPropertyChanged(); IsRefundError = false; }
        }

        public bool IsNameError { get { return _isNameError; } set { _isNameError = value; OnPropertyChanged(); } }
        public bool IsMobileError { get { return _isMobileError; } set { _isMobileError = value; OnPropertyChanged(); } }
        public bool IsTimeError { get { return _isTimeError; } set { _isTimeError = value; OnPropertyChanged(); } }
        public bool IsRefundError { get { return _isRefundError; } set { _isRefundError = value; OnPropertyChanged(); } }

        #endregion

        public override async Task Initialize(object navigationData)
        {
            // A CartAmountSummaryModel as navigation data gives a new cart-category
            // SelectCardPaymentModel whose CartData is set to that summary on the next line.
            navData = navigationData as SelectCardPaymentModel ?? new SelectCardPaymentModel(PaymentCategory.Cart);
            // An existing CartData is kept. Otherwise the navigation data is used if it is a
            // summary, and an empty summary otherwise.
            navData.CartData = navData.CartData ?? (navigationData as CartAmountSummaryModel) ?? new CartAmountSummaryModel();
            // Both loads are awaited one after the other, refunds first.
            await LoadRefundOptionsAsync();
            await LoadTimeSlotsAsync();
        }

        public async Task LoadTimeSlotsAsync()
        {
            try
            {
                // Cleared before loading so a slot picked for another day cannot stay selected.
                SelectedTimeSlot = null;
                // If this throws, the selection is already cleared but TimeSlots keeps the
                // previous day's list.
                var slots = await TimeSlotLoader.LoadAsync(ApiManager, ApiResponseDeserializer, SelectedDate);
                TimeSlots = new ObservableCollection<string>(slots);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task LoadRefundOptionsAsync()
        {
            try
            {
                // Only the type and client/device fields are filled; parent, address and store ids
                // go as empty strings.
                var req = new ReferenceDataRequest
                {
                    type = Constants.REF_REFUNDOPTIONS,
                    parentId = "",
                    deliveryAddressId = "",
                    storeId = "",
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                HttpResponseMessage response = await ApiManager.GetReferenceData(req);
                // A non-success status leaves RefundList as it was, empty on first load, so the
                // refund check in ValidateFields fails.
                if (response.IsSuccessStatusCode)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<RefundResponseModel>(response);
                    // The refund response uses lowercase isSuccess and result.
                    if (result?.isSuccess == true && result.result != null)
                    {
                        RefundList = new ObservableCollection<RefundDataResult>(result.result);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        public bool ValidateFields()
        {
            IsNameError = string.IsNullOrWhiteSpace(Name);
            // Trimmed, then an optional leading + and 9 to 12 digits: "+123456789" passes, while
            // "12345678" and "123 456 789" fail.
            IsMobileError = string.IsNullOrWhiteSpace(PhoneNumber) || !Regex.IsMatch(PhoneNumber.Trim(), @"^\+?\d{9,12}$");
            IsTimeError = string.IsNullOrEmpty(SelectedTimeSlot);
            IsRefundError = SelectedRefund == null;
            // All four flags are set before returning, so each missing field shows its error
            // together.
            return !(IsNameError || IsMobileError || IsTimeError || IsRefundError);
        }

        private async Task ExecuteNext()
        {
            // Drops a second tap while the first is still running; the flag is cleared in finally.
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                if (!ValidateFields())
                {
                    return;
                }
                // CartData is filled in place, and the same object travels on inside navData.
                var amounts = navData.CartData;
                amounts.RecipientName = Name.Trim();
                amounts.RecipientMobileNo = PhoneNumber.Trim();
                // Empty notes are sent as an empty string, not null.
                amounts.Note = Notes ?? "";
                amounts.SelectDate = SelectedDate;
                amounts.TimeSlot = SelectedTimeSlot;
                // The refund method is stored by its name only.
                amounts.RefundType = SelectedRefund.name;
                await NavigationService.NavigateToAsync<SelectCardPaymentViewModel>(navData);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                // Cleared on every path, including a failed validation, so Next works again after
                // the fields are corrected.
                wasPressed = false;
            }
        }
    }
}
