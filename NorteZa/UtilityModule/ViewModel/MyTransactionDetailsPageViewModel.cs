/*
 * Loads the payment lines of one utility transaction received at navigation and exposes them for
 * binding. Initialize resets the collection, stores the navigation object, and passes its
 * reference number to LoadTransactionDetails. That method posts a transactions-view request
 * through ApiManager and deserializes the reply with the injected deserializer. It keeps only the
 * payment lines whose account number matches the stored transaction. The shared _transaction field
 * must be set before the load, because the matching reads its AccountNumber.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using Newtonsoft.Json;
using Xamarin.Essentials;
using Xamarin.Forms;
using NorteZa.UtilityModule.Model;
using NorteZa.Helpers.Settings;

namespace NorteZa.UtilityModule.ViewModel
{
    public class MyTransactionDetailsPageViewModel : BaseViewModel
    {

        /// <summary>
        /// Overwritten by each matching payment line's mode name, so after a load it holds the
        /// value from the last match.
        /// </summary>
        private string _transactionType;
        /// <summary>
        /// Set in Initialize and read inside the payment loop, so it must be assigned before
        /// LoadTransactionDetails runs.
        /// </summary>
        private MyTransactionModel _transaction;
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        public string TransactionType
        {
            get { return _transactionType; }
            set
            {
                _transactionType = value;
                OnPropertyChanged(nameof(TransactionType));
            }
        }
        private ObservableCollection<MyTransactionModel> _transactionCollection;

        public ObservableCollection<MyTransactionModel> TransactionCollection
        {
            get { return _transactionCollection; }
            set
            {
                _transactionCollection = value;
                OnPropertyChanged(nameof(TransactionCollection));
            }
        }

        private string _currency;

        public string Currency
        {
            get { return _currency; }
            set { _currency = value; OnPropertyChanged(nameof(Currency)); }
        }

        public MyTransactionDetailsPageViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            // Built once at construction with a space and parenthesis on each side, so a later
            // change to Settings.DefaultCurrency is not reflected here.
            _currency = " (" + Settings.DefaultCurrency + ") ";
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Starts from an empty list so that, if the load fails or finds no matches, the
                // view binds to an empty collection.
                TransactionCollection = new ObservableCollection<MyTransactionModel>();
                // A direct cast: null passes through and skips the load, while any other type
                // throws InvalidCastException, which the catch below reports.
                _transaction = (MyTransactionModel)navigationData;
                if (_transaction != null)
                {
                    await LoadTransactionDetails(_transaction.ReferenceNumber);
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task LoadTransactionDetails(string refNo)
        {
            try
            {
                DialogService.ShowLoading(Utills.Constants.DIALOG_SERVICE_LOADING, Acr.UserDialogs.MaskType.Clear);
                UtilityTransactionsRequestAttributes attributes = new UtilityTransactionsRequestAttributes
                {
                    referenceNo = refNo
                };
                UtilityTransactionsRequestModel request = new UtilityTransactionsRequestModel
                {
                    action = Utills.Constants.TRANSACTIONS_VIEW,
                    attributes = attributes,
                    clientId = Utills.Constants.CLIENT_ID,
                    deviceId = Utills.Constants.DEVICE_ID,
                    deviceType = Utills.Constants.DEVICE_TYPE
                };

                var result = await ApiManager.Transactions(request);
                string re = JsonConvert.SerializeObject(request);
                // On a non-success HTTP status, the dialog is only hidden and no alert is shown.
                if (result.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    UtilityTransactionsDetailsResponseModel response = await ApiResponseDeserializer.GetResponseDeserialized<UtilityTransactionsDetailsResponseModel>(result);
                    if (response.isSuccess)
                    {
                        ObservableCollection<MyTransactionModel> trns = new ObservableCollection<MyTransactionModel>();
                        if (response.result != null)
                        {
                            if (response.result != null)
                            {
                                if (response.result.paymentDetails != null)
                                {
                                    if (response.result.paymentDetails.Count > 0)
                                    {
                                        foreach (UtilityTransactionsPaymentDetailsModel item in response.result.paymentDetails)
                                        {
                                            // Both sides are trimmed so surrounding whitespace
                                            // does not block a match; a null account number on
                                            // either side throws, and the outer catch leaves the
                                            // collection empty.
                                            if (_transaction.AccountNumber.Trim() == item.accountNumber.Trim())
                                            {
                                                var value = item.payment;
                                                string cardAmount = "";
                                                // For this payment mode, the account number field is
                                                // parsed as a number and divides the line total,
                                                // e.g. lineTotal 100 and accountNumber "4" give
                                                // "25". If parsing fails, cardAmount stays an empty
                                                // string; a value of "0" gives infinity rather than
                                                // an exception.
                                                if(item.paymentModeName== "Rentenor Donation Card - Online")
                                                {
                                                    try
                                                    {
                                                        cardAmount = (item.lineTotal / double.Parse(item.accountNumber)).ToString();
                                                    }
                                                    catch(Exception)
                                                    {

                                                    }
                                                }
                                                // Money fields are formatted with two decimals (12.5
                                                // becomes "12.50"). The batch number, payment option
                                                // and date (MM-dd-yyyy) come from the response
                                                // header and are repeated on every line.
                                                trns.Add(new MyTransactionModel
                                                {
                                                    AccountNumber = item.paymentModeName == "Rentenor Donation Card - Online" ? cardAmount : item.accountNumber,
                                                    ConvenienceFee = item.commission2.ToString("0.00"),
                                                    PaymentType = item.paymentModeName,
                                                    ServiceCharge = item.commission1.ToString("0.00"),
                                                    ReferenceNumber = response.result.paymentBatchNo,
                                                    TransactionType = response.result.paymentOption,
                                                    TransactionAmount = item.lineTotal.ToString("0.00"),
                                                    TransactionDate = response.result.paymentDate.ToString("MM-dd-yyyy"),
                                                    TransactionId = item.paymentNo,
                                                    TransactionValue = value.ToString("0.00")
                                                });
                                                TransactionType = item.paymentModeName;
                                            }
                                        }
                                        // Replacing the whole collection raises a single property
                                        // change instead of one notification per item. This
                                        // assignment and return happen only when paymentDetails is
                                        // non-empty; otherwise the empty list from Initialize
                                        // remains.
                                        TransactionCollection = trns;
                                        return;
                                    }
                                }

                            }

                        }
                    }
                    else
                    {
                        // Only the first error's description is shown; a missing or empty error
                        // list falls back to a generic message.
                        if (response.error != null && response.error.Count > 0)
                        {
                            await DialogService.ShowAlertAsync(response.error[0].description, "Message", "OK");
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync("Something went wrong, please try again later.", "Message", "OK");
                        }

                    }

                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                // The dialog is hidden here as well, since an exception can be thrown before
                // either branch above has hidden it.
                DialogService.HideLoading();
                TrackError(ex);
            }
        }
    }
}
