/*
 * Lets the user pick a date from today to seven days ahead and one of that day's time slots. It
 * then writes both into the cart amounts that travel in the navigation data. Initialize keeps the
 * incoming SelectCardPaymentModel and loads today's slots, and the date-picker command reloads
 * slots for the newly chosen date. Next requires a slot, fills in the date and slot (creating the
 * model if it is missing), and passes the same object to the refund option page. Later steps such
 * as CheckoutOrderBuilder read the date and slot from that object.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.RefundOptionPage.ViewModel;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Delivery date and time slot (shown by DeliveryTimeSelectionPage). Picking a date loads its
    /// slots; Next stores the choice in the cart amounts and goes on to the refund option page.
    /// </summary>
    public class DateTimeSelectionViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private SelectCardPaymentModel navData;
        /// <summary>
        /// Starts at today, the same as PropertyMinimumDate, so Initialize loads today's slots.
        /// </summary>
        private DateTime _selectedDate = DateTime.Today;
        private ObservableCollection<string> _timeSlots = new ObservableCollection<string>();
        private string _selectedTimeSlot;
        private bool _istimeSlotsErrorMessageVisible;
        /// <summary>
        /// Blocks a second tap while ExecuteNext is still running. It is cleared in finally on
        /// every path.
        /// </summary>
        private bool wasPressed;

        public DateTimeSelectionViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            // Bound to the date picker's behaviour, so each new date reloads the slots for the
            // current SelectedDate.
            SelectBySelection_BehaviorSuburb = new Command(async () => await LoadTimeSlotsAsync());
            ICommand_NEXT_Tapped = new Command(async () => await ExecuteNext());
        }

        public ICommand SelectBySelection_BehaviorSuburb { get; set; }
        public ICommand ICommand_NEXT_Tapped { get; set; }

        public DateTime PropertyMinimumDate => DateTime.Today;
        /// <summary>
        /// Both ends are included, so eight days can be chosen: today plus the next seven.
        /// </summary>
        public DateTime PropertyMaximumDate => DateTime.Today.AddDays(7);

        /// <summary>
        /// The shop's note about busy days, from the client settings.
        /// </summary>
        public string HighVolumeNote => Settings.DeliveryTimeSlotDynamicMessage;

        public DateTime SelectedDate
        {
            get { return _selectedDate; }
            set { _selectedDate = value; OnPropertyChanged(); }
        }

        public ObservableCollection<string> TimeSlots
        {
            get { return _timeSlots; }
            set { _timeSlots = value; OnPropertyChanged(); }
        }

        public string SelectedTimeSlot
        {
            get { return _selectedTimeSlot; }
            // Choosing a slot hides the error. So does the null assignment that LoadTimeSlotsAsync
            // makes before each load.
            set { _selectedTimeSlot = value; OnPropertyChanged(); IstimeSlotsErrorMessageVisible = false; }
        }

        public bool IstimeSlotsErrorMessageVisible
        {
            get { return _istimeSlotsErrorMessageVisible; }
            set { _istimeSlotsErrorMessageVisible = value; OnPropertyChanged(); }
        }

        public override async Task Initialize(object navigationData)
        {
            // Any other type of navigation data leaves navData null. ExecuteNext then creates a
            // fresh Cart-category model.
            navData = navigationData as SelectCardPaymentModel;
            await LoadTimeSlotsAsync();
        }

        public async Task LoadTimeSlotsAsync()
        {
            try
            {
                // Clears the old choice first, so a slot picked for the previous date cannot be
                // sent with the new one.
                SelectedTimeSlot = null;
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING);
                var slots = await TimeSlotLoader.LoadAsync(ApiManager, ApiResponseDeserializer, SelectedDate);
                // Assigns a new collection rather than filling the old one, so the setter's change
                // notification rebinds the list.
                TimeSlots = new ObservableCollection<string>(slots);
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                // On failure the loading dialog is still closed. The slot list keeps whatever it
                // held before.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        private async Task ExecuteNext()
        {
            if (wasPressed)
            {
                return;
            }
            wasPressed = true;
            try
            {
                // A null or empty slot shows the error and stays on the page. The finally block
                // still resets wasPressed, so the user can tap again.
                if (string.IsNullOrEmpty(SelectedTimeSlot))
                {
                    IstimeSlotsErrorMessageVisible = true;
                    return;
                }
                // Date and slot are written into the object that is passed on, so the refund page
                // and later payment pages carry them forward.
                navData = navData ?? new SelectCardPaymentModel(PaymentCategory.Cart);
                navData.CartData = navData.CartData ?? new CartAmountSummaryModel();
                navData.CartData.SelectDate = SelectedDate;
                navData.CartData.TimeSlot = SelectedTimeSlot;
                await NavigationService.NavigateToAsync<RefundOptionDeliveryViewModel>(navData);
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
    }
}
