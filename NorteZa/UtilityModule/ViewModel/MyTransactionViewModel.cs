/*
 * Loads a list of utility payment transactions for a date range and exposes it to a page for
 * binding, with commands to filter, refresh and open one transaction. Initialize and the refresh
 * command both run LoadTransactionDetails. That method clears the list and posts a request
 * carrying the current from and to dates. When the response succeeds, it rebuilds the list from
 * the result rows. The filter command opens a date range popup and hands it DatesSelected, which
 * updates the shared date fields, and RefreshLoadData, which reloads, so the dates must be set
 * through the first callback before the reload reads them.
 */
using System;
using System.Collections.ObjectModel;
using System.Net.Http;
using System.Threading.Tasks;
using Acr.UserDialogs;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.PartialViews.Popups.DateRangePopups;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UtilityModule.Model;
using NorteZa.Utills;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    public class MyTransactionViewModel : BaseViewModel
    {
        #region Fields

        /// <summary>
        /// Starts empty so the Clear call in LoadTransactionDetails works before the first load; a
        /// successful load with rows replaces this instance rather than adding to it.
        /// </summary>
        private ObservableCollection<MyTransactionModel> _transactionCollection = new ObservableCollection<MyTransactionModel>();
        /// <summary>
        /// The range starts at midnight today and ends when the view model is built, so the first
        /// load covers today's transactions up to that moment.
        /// </summary>
        private DateTime _fromDate = DateTime.Today;
        private DateTime _toDate = DateTime.Now;
        private MyTransactionModel _selectedTransaction;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Set while a popup or a navigation is awaited so that repeated taps are ignored until it
        /// finishes; each flag is reset in a finally block so a failure cannot leave it stuck.
        /// </summary>
        private bool wasPressedFilter;
        private bool wasPressedTrnsaction;
        #endregion

        #region Properties
        public ObservableCollection<MyTransactionModel> TransactionCollection
        {
            get { return _transactionCollection; }
            set
            {
                _transactionCollection = value;
                // Raises a change for the whole property so bindings switch to the new collection
                // instance.
                OnPropertyChanged(nameof(TransactionCollection));
            }
        }

        public MyTransactionModel SelectedTransaction
        {
            get { return _selectedTransaction; }
            set
            {
                _selectedTransaction = value;
                OnPropertyChanged(nameof(SelectedTransaction));
            }
        }

        public System.Windows.Input.ICommand FilterCommand { get; set; }
        public System.Windows.Input.ICommand TransactionSelectedCommand { get; set; }
        public System.Windows.Input.ICommand RefreshCommand { get; set; }
        #endregion  
        /// <summary>
        /// Initializes a new instance of the <see cref="MyTransactionViewModel"/> class.
        /// </summary>
        /// <param name="_apiResponseDeserializer"> Reaches the Response for Api call</param>
        public MyTransactionViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            //assign Objects to the Interface
            ApiResponseDeserializer = _apiResponseDeserializer;
            // Each command wraps an async method that catches and tracks its own exceptions.
            FilterCommand = new Command(async () => await OpenFilterAsync());
            TransactionSelectedCommand = new Command<object>(async (x) => await ShowSelectedTrnsaction(x));
            RefreshCommand = new Command(async () => await RefreshFunction());
        }

        /// <summary>
        /// public method for handling the Initlization.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                // navigationData is not used; the first load uses the field defaults for the date
                // range.
                await LoadTransactionDetails();
            }
            catch (Exception e)
            {
                TrackError(e);
            }
        }

        /// <summary>
        /// the filter function to pop up the the filter scnreen.
        /// </summary>
        private async Task OpenFilterAsync()
        {
            if (wasPressedFilter)
                return;
            wasPressedFilter = true;
            try
            {
                // Passes copies of the current dates for the popup to show, plus DatesSelected for
                // each picked date and RefreshLoadData to reload once the filter is applied.
                var filterNavigator = new DateFilterNavigationData(DatesSelected, RefreshLoadData, _fromDate, _toDate);
                await NavigationService.NavigateToPopupAsync<DateRangePopupPageViewModel>(filterNavigator);
            }
            catch (Exception e)
            {
                TrackError(e);
            }
            finally
            {
                wasPressedFilter = false;
            }
        }
        /// <summary>
        /// Date parameter based on selection 
        /// </summary>
        public void DatesSelected(DateTime dateTime, string filter)
        {
            try
            {

                // FROM and TO are the only recognised keys; any other string, null included, falls
                // to the default and resets both dates through ClearFilter.
                switch (filter)
                {
                    case "FROM":
                        _fromDate = dateTime;
                        break;
                    case "TO":
                        _toDate = dateTime;
                        break;
                    default:
                        ClearFilter();
                        break;
                }
            }
            catch (Exception e)
            {
                TrackError(e);
            }

        }
        /// <summary>
        /// Resets the date filter.
        /// </summary>
        public void ClearFilter()
        {
            try
            {
                // Both ends become the same current moment until new dates arrive through
                // DatesSelected.
                _fromDate = DateTime.Now;
                _toDate = DateTime.Now;
            }
            catch (Exception e)
            {
                TrackError(e);
            }

        }
        private async Task RefreshFunction()
        {
            // Restores the starting range of today's midnight to now, discarding any filter dates,
            // so a pull to refresh always shows today.
            _fromDate = DateTime.Today;
            _toDate = DateTime.Now;
            await LoadTransactionDetails();
        }

        /// <summary>
        /// the private method for handiling the navigation
        /// </summary>
        private async Task ShowSelectedTrnsaction(object transaction)
        {
            if (wasPressedTrnsaction)
                return;
            wasPressedTrnsaction = true;
            try
            {

                // Nothing happens when no item is bound as selected; the command parameter, not
                // SelectedTransaction, is what gets passed to the details page.
                if (SelectedTransaction == null)
                    return;

                await NavigationService.NavigateToAsync<MyTransactionDetailsPageViewModel>(transaction);
                // Resetting to null after navigation returns means a later tap starts again from
                // no selection and must pass the check above.
                SelectedTransaction = null;
            }
            catch (Exception e)
            {
                TrackError(e);
            }
            finally
            {
                wasPressedTrnsaction = false;
            }
        }

        /// <summary>
        /// the  method for handiling the refresh data function..
        /// </summary>
        private async void RefreshLoadData()
        {
            // Declared async void so it fits the parameterless Action that
            // DateFilterNavigationData expects; exceptions are caught inside
            // LoadTransactionDetails.
            await LoadTransactionDetails();
        }

        /// <summary>
        /// the private method for calling the api to get the transation from the api server
        /// </summary>
        /// <returns> writethe details in to transationcollection</returns>
        private async Task LoadTransactionDetails()
        {
            try
            {
                //Call the Api to get the data
                TransactionCollection.Clear();
                // Every exit path hides this indicator: before deserializing on an HTTP success,
                // in the else branch on an HTTP failure, and in the catch.
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Gradient);
                // SpecifyKind only relabels the stored value as UTC without converting it, so a
                // local 00:00 is sent as 00:00 UTC and is not shifted by the device's offset.
                UtilityTransactionsRequestAttributes request = new UtilityTransactionsRequestAttributes
                {
                    fromDate = DateTime.SpecifyKind(_fromDate, DateTimeKind.Utc),
                    toDate = DateTime.SpecifyKind(_toDate, DateTimeKind.Utc)
                };
                UtilityTransactionsRequestModel requestModel = new UtilityTransactionsRequestModel()
                {
                    action = Constants.TRANSACTIONS_LIST,
                    attributes = request,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                string requestObj = JsonConvert.SerializeObject(requestModel);
                HttpResponseMessage httpResponse = await ApiManager.Transactions(requestModel);


                // A non-success status only hides the indicator, with no alert, and leaves the
                // list as cleared above.
                if (httpResponse.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    UtilityTransactionsResponseModel transactionListResponse = await ApiResponseDeserializer.GetResponseDeserialized<UtilityTransactionsResponseModel>(httpResponse);
                    // When the service reports failure, only the first error's description is
                    // shown, or a generic message if the error list is null or empty.
                    if (transactionListResponse.isSuccess)
                    {
                        ObservableCollection<MyTransactionModel> transactionCollection = new ObservableCollection<MyTransactionModel>();
                        // A null or empty result keeps the list cleared, so the page shows no rows
                        // and no message.
                        if (transactionListResponse.result != null && transactionListResponse.result != null && transactionListResponse.result.Count > 0)
                        {

                            foreach (UtilityTransactionResultModel result in transactionListResponse.result)
                            {
                                // Amounts get two decimals, so 12.5 becomes "12.50", and payment
                                // dates are written as month-day-year with dashes.
                                transactionCollection.Add(new MyTransactionModel
                                {
                                    AccountNumber = result.accountNumber,
                                    PaymentType = result.status,
                                    ReferenceNumber = result.transactionNumber,
                                    TransactionType = result.templateName,
                                    TransactionAmount = result.amount.ToString("0.00"),
                                    TransactionDate = result.paymentDate.ToString("MM-dd-yyyy"),
                                    TransactionId = result.utilityPaymentId.ToString()
                                });
                            }
                            // Filling a local collection first and then assigning it raises one
                            // notification for the whole list instead of one per added row.
                            TransactionCollection = transactionCollection;
                        }
                    }
                    else
                    {
                        if (transactionListResponse.error != null && transactionListResponse.error.Count > 0)
                        {
                            await DialogService.ShowAlertAsync(transactionListResponse.error[0].description, "Message", "OK");
                            return;
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync("Something went wrong, please try again later.", "Message", "OK");
                            return;
                        }
                    }
                }
                else
                    DialogService.HideLoading();
            }
            catch (Exception e)
            {
                DialogService.HideLoading();
                // The indicator is hidden before tracking so that a failed request does not leave
                // the page blocked.
                TrackError(e);
            }
        }
    }
    /// <summary>
    /// Navigation data for the date range filter popup
    /// </summary>
    public class DateFilterNavigationData
    {
        /// <summary>
        /// As wired by OpenFilterAsync, Callback takes a picked date with a key of FROM or TO, and
        /// FilterCallback takes no arguments and starts the reload.
        /// </summary>
        public Action<DateTime, string> Callback;
        public Action FilterCallback;
        /// <summary>
        /// DateTime is a value type, so these fields are copies taken when the popup opens and do
        /// not follow later changes made through Callback.
        /// </summary>
        public DateTime FromDate;
        public DateTime ToDate;
        public DateFilterNavigationData(Action<DateTime, string> action, Action filterCallback, DateTime _fromDate, DateTime _toDate)
        {
            Callback = action;
            FilterCallback = filterCallback;
            FromDate = _fromDate;
            ToDate = _toDate;
        }
    }

}
