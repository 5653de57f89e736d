/*
 * Builds the My Payments summary. On Initialize it reads the saved payments from the device
 * database and keeps those with a positive amount. It asks the server for each one's commission in
 * turn, then fills MyPayments with one formatted row per payment and sets the page totals. Rows
 * and commission items are built from the same filtered list in the same order, so index i pairs
 * them. Pay hands the finished rows to the card payment page as utility data, guarded against
 * repeated taps.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.CartModule.CheckOutPage.ViewModel;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UtilityModule.Model;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    /// <summary>
    /// Summary of the saved payments that have an amount: each line, the fees and the total; pay
    /// opens the card payment page for the utility payment.
    /// </summary>
    public class MyPaymentsDetailsViewModel : BaseViewModel
    {
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;
        private readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Set while a pay navigation is in flight so a second tap returns at once; cleared in
        /// finally whatever the outcome.
        /// </summary>
        private bool wasPressedPay;

        public string PageTitle { get; set; } = "My Payments";
        public string PayButtonText { get; set; } = "Pay";
        public Color PageBackgroundColor { get; set; } = Color.FromHex("#60ba46");

        private ObservableCollection<MyPaymentsDetailsModel> _myPayments = new ObservableCollection<MyPaymentsDetailsModel>();
        public ObservableCollection<MyPaymentsDetailsModel> MyPayments
        {
            get { return _myPayments; }
            set
            {
                _myPayments = value;
                OnPropertyChanged(nameof(MyPayments));
            }
        }

        private double _amount;
        public double Amount
        {
            get { return _amount; }
            set
            {
                _amount = value;
                OnPropertyChanged(nameof(Amount));
            }
        }

        private double _convinienceFee;
        public double ConvinienceFee
        {
            get { return _convinienceFee; }
            set
            {
                _convinienceFee = value;
                OnPropertyChanged(nameof(ConvinienceFee));
            }
        }

        private double _serviceFee;
        public double ServiceFee
        {
            get { return _serviceFee; }
            set
            {
                _serviceFee = value;
                OnPropertyChanged(nameof(ServiceFee));
            }
        }

        private double _totalAmount;
        public double TotalAmount
        {
            get { return _totalAmount; }
            set
            {
                _totalAmount = value;
                OnPropertyChanged(nameof(TotalAmount));
            }
        }

        public ICommand NavigateBackCommand { get; set; }
        public ICommand PayCommand { get; set; }

        public MyPaymentsDetailsViewModel(IViewModelRepositoryService<MyPaymentsRepositoryService> myPaymentsRepository,
            IApiResponseDeserializer apiResponseDeserializer)
        {
            MyPaymentsRepository = myPaymentsRepository;
            ApiResponseDeserializer = apiResponseDeserializer;
            NavigateBackCommand = new Command(async () => await NavigationService.PopAsync(true));
            PayCommand = new Command(async () => await ExecutePay());
        }

        public override async Task Initialize(object navigationData)
        {
            await LoadPayments();
        }

        /// <summary>
        /// Reads the saved payments from the device database; those without an amount are skipped.
        /// The fees of each payment are the server's commission on its amount.
        /// </summary>
        private async Task LoadPayments()
        {
            try
            {
                // A result that is not a List<MyPaymentsTable>, including null, becomes an empty
                // list, so the page then shows no rows and zero totals.
                var records = await MyPaymentsRepository.GetAllRecords() as List<MyPaymentsTable> ?? new List<MyPaymentsTable>();
                // Zero and negative amounts are dropped; e.g. stored amounts 0, 100 and 250.5
                // leave two payments.
                var payments = records.Where(o => o.AMOUNT > 0).ToList();
                var items = new List<UtilityPaymentPaymentItemModel>();
                foreach (var o in payments)
                {
                    // A mode id that does not parse as an integer is sent as 0.
                    var item = new UtilityPaymentPaymentItemModel
                    {
                        paymentModeId = int.TryParse(o.PAYMENT_MODE_ID, out var id) ? id : 0,
                        amount = o.AMOUNT,
                        accountNumber = o.DETAILS_VALUE
                    };
                    // Each commission is awaited before the next request, so n payments make n
                    // server calls in order; a refused call shows its own alert and the item keeps
                    // whatever commission values it already had.
                    await LoadCommission(item);
                    items.Add(item);
                }
                // payments and items have the same length and order, so items[i] holds the
                // commission of payment i. Amounts use the invariant culture, so 1250.5 becomes
                // "1250.50" with a full stop whatever the device language; each row's total is the
                // total of a one-item list.
                MyPayments = new ObservableCollection<MyPaymentsDetailsModel>(payments.Select((o, i) => new MyPaymentsDetailsModel
                {
                    PaymentModeDetailsId = o.ITEM_ID,
                    PaymentModeId = o.PAYMENT_MODE_ID,
                    PaymentCategoryId = o.PAYMENT_CATEGORY_ID,
                    Title = o.TITLE,
                    Description = o.DESCRIPTION,
                    PhoneNumber = o.DETAILS_VALUE,
                    IconSource = o.ICON_SOURCE,
                    Amount = o.AMOUNT.ToString("0.00", CultureInfo.InvariantCulture),
                    ConvinienceFee = items[i].cardCommision.ToString("0.00", CultureInfo.InvariantCulture),
                    ServiceFee = items[i].serviceCommission.ToString("0.00", CultureInfo.InvariantCulture),
                    TotalAmount = UtilityCalcService.CalculateUtilityTotal(new List<UtilityPaymentPaymentItemModel> { items[i] }).ToString("0.00", CultureInfo.InvariantCulture)
                }));
                // Page totals sum the same values the rows show; e.g. amounts 100 and 250.5 give
                // Amount 350.5.
                Amount = payments.Sum(o => o.AMOUNT);
                ConvinienceFee = items.Sum(o => o.cardCommision);
                ServiceFee = items.Sum(o => o.serviceCommission);
                // The grand total comes from the whole item list in one call rather than from
                // adding the row totals.
                TotalAmount = UtilityCalcService.CalculateUtilityTotal(items);
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown by a commission call, ends the load here and
                // leaves whatever was not yet assigned unchanged.
                TrackError(ex);
            }
        }

        /// <summary>
        /// Asks the server's commission on the item's amount and sets the item's card and service
        /// commission; a refusal is shown with the server's message.
        /// </summary>
        private async Task LoadCommission(UtilityPaymentPaymentItemModel item)
        {
            // The request carries only the mode id and amount; the response is deserialized only
            // for a successful HTTP status, otherwise result stays null.
            var response = await ApiManager.Commission(new CommissionRequestModel { paymentModeId = item.paymentModeId, amount = item.amount });
            var result = response?.IsSuccessStatusCode == true ? await ApiResponseDeserializer.GetResponseDeserialized<CommissionResponseModel>(response) : null;
            if (result?.isSuccess == true && result.result != null)
            {
                item.cardCommision = result.result.cardCommission;
                item.serviceCommission = result.result.serviceCommission;
            }
            else
            {
                // Shows the first server error's description when there is one; a null response, a
                // failed status or an empty error list fall back to the fixed text.
                await DialogService.ShowAlertAsync(result?.error?.FirstOrDefault()?.description ?? "The fees could not be loaded. Please try again.", "Message", "OK");
            }
        }

        private async Task ExecutePay()
        {
            // An empty list means there is nothing to pay, so the tap does nothing.
            if (wasPressedPay || MyPayments.Count == 0)
                return;
            wasPressedPay = true;
            try
            {
                // The MyPayments collection itself is handed over as the utility data, with
                // amounts and fees already formatted as text.
                var model = new SelectCardPaymentModel(PaymentCategory.Utility)
                {
                    UtilityData = MyPayments
                };
                await NavigationService.NavigateToAsync<SelectCardPaymentViewModel>(model);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedPay = false;
            }
        }
    }
}
