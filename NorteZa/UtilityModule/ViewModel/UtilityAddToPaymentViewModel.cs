/*
 * Lets the user add a utility account number and amount to a locally stored My Payments list, and
 * optionally save that account as a server-side template. The constructor wires the commands and
 * creates a blank Model. Initialize then receives the PaymentDetailsNavData, refreshes the
 * saved-payments badge and copies the selected mode, mode details and category into bindable
 * properties. AddToPayment runs in order: it validates the input fields, checks the local table
 * for a duplicate, validates the account with the API, optionally saves a template, inserts the
 * row, then refreshes the badge and clears the form. Model and PaymentDetailsData are shared by
 * every step, and two flags stop these handlers from running again while one is still pending.
 */
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UtilityModule.Model;
using NorteZa.Utills;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    public class UtilityAddToPaymentViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns the HTTP responses from the template and account-validation calls into typed
        /// response models.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        #region Private Fields
        private readonly IViewModelRepositoryService<CartItemsRepositoryService> CartItemsRepository;
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;

        private double viewHeight;
        private Color _pageBackgroundColor;
        private string _utilityTitle;
        private string _streetName = "";
        private string _city = "";
        private bool isPaymentsCountVisible = false;
        private string _searchString = "";
        private int _selectedIndex = 0;
        private int paymentsItemCount = 0;
        /// <summary>
        /// Set only by Initialize. Validation, back navigation and the insert and template methods
        /// read it directly, so they depend on Initialize having received a PaymentDetailsNavData.
        /// </summary>
        private PaymentDetailsNavData PaymentDetailsData;
        private bool _isAccountNumberErrorMessageVisible;
        private bool _isAmountErrorMessageVisible;
        private string _errorMessageAccountNumber;
        private string _errorMessageAmount;

        /// <summary>
        /// Re-entry guards for the two async void tap handlers. A second tap while the first call
        /// is still awaiting returns at once, and the finally blocks clear the flags whether the
        /// call succeeds, returns early or throws.
        /// </summary>
        private bool wasPressedMyPayments;
        private bool wasPressedAddToPayment;
        #endregion

        #region Properties
        public ICommand NavigateBackCommand { get; set; }
        public ICommand MyPaymentsTappedCommand { get; set; }
        public ICommand AddToPaymentCommand { get; set; }
        public ICommand ValidateAccountCommand { get; set; }
        public ICommand ValidateAmountCommand { get; set; }
        public ICommand ClearAllCommand { get; set; }
        public ICommand HomeCommandClicked { get; set; }

        /// <summary>
        /// Number of rows in the local My Payments table. LoadMyPayments sets it only when there is
        /// at least one row; otherwise it just hides the badge, so an old count can stay here while
        /// invisible.
        /// </summary>
        public int PaymentsItemCount
        {
            get
            {
                return paymentsItemCount;
            }
            set
            {
                paymentsItemCount = value;
                OnPropertyChanged("PaymentsItemCount");
            }
        }

        public bool IsPaymentsCountVisible
        {
            get
            {
                return isPaymentsCountVisible;
            }
            set
            {
                isPaymentsCountVisible = value;
                OnPropertyChanged("IsPaymentsCountVisible");
            }
        }

        /// <summary>
        /// Same object as PaymentDetailsData.PaymentModeDetails once SetData has run. Validation
        /// takes the field name for error messages from here, but reads the regex and amount limits
        /// from PaymentDetailsData.
        /// </summary>
        private PaymentModeDetailsResultModel _paymentDetails;
        public PaymentModeDetailsResultModel PaymentDetails
        {
            get
            {
                return _paymentDetails;
            }
            set
            {
                _paymentDetails = value;
                OnPropertyChanged("PaymentDetails");
            }
        }

        private ReferenceDataResult _utilityCategory;
        public ReferenceDataResult UtilityCategory
        {
            get
            {
                return _utilityCategory;
            }
            set
            {
                _utilityCategory = value;
                OnPropertyChanged("UtilityCategory");
            }
        }

        private PaymentModesResultModel _paymentMode;
        public PaymentModesResultModel PaymentMode
        {
            get
            {
                return _paymentMode;
            }
            set
            {
                _paymentMode = value;
                OnPropertyChanged("PaymentMode");
            }
        }


        private UtilityAddToPaymentModel _model;
        /// <summary>
        /// Value1Label holds the account or reference number, Value2Label holds the amount as typed
        /// text, and IsTemplateSelected decides whether a template is saved. LoadData starts both
        /// values as empty strings, which the Trim calls elsewhere rely on.
        /// </summary>
        public UtilityAddToPaymentModel Model
        {
            get
            {
                return _model;
            }
            set
            {
                _model = value;
                OnPropertyChanged("Model");
            }
        }

        public bool IsAccountNumberErrorMessageVisible
        {
            get
            {
                return _isAccountNumberErrorMessageVisible;
            }
            set
            {
                _isAccountNumberErrorMessageVisible = value;
                OnPropertyChanged("IsAccountNumberErrorMessageVisible");
            }
        }

        public bool IsAmountErrorMessageVisible
        {
            get
            {
                return _isAmountErrorMessageVisible;
            }
            set
            {
                _isAmountErrorMessageVisible = value;
                OnPropertyChanged("IsAmountErrorMessageVisible");
            }
        }

        public string ErrorMessageAccountNumber
        {
            get
            {
                return _errorMessageAccountNumber;
            }
            set
            {
                _errorMessageAccountNumber = value;
                OnPropertyChanged("ErrorMessageAccountNumber");
            }
        }

        public string ErrorMessageAmount
        {
            get
            {
                return _errorMessageAmount;
            }
            set
            {
                _errorMessageAmount = value;
                OnPropertyChanged("ErrorMessageAmount");
            }
        }
        #endregion

        public UtilityAddToPaymentViewModel(
            IApiResponseDeserializer _apiResponseDeserializer,
            IViewModelRepositoryService<CartItemsRepositoryService> _CartItemsRepository,
            IViewModelRepositoryService<MyPaymentsRepositoryService> _MyPaymentsRepository)
        {
            _pageBackgroundColor = Color.FromHex("#60ba46");

            ApiResponseDeserializer = _apiResponseDeserializer;
            this.CartItemsRepository = _CartItemsRepository;
            this.MyPaymentsRepository = _MyPaymentsRepository;

            // The caller's callback runs before the page is popped, so the previous page can react
            // while this one is still on the stack.
            NavigateBackCommand = new Command(async () =>
            {
                PaymentDetailsData.Callback?.Invoke();
                await NavigationService.PopAsync();
            });

            MyPaymentsTappedCommand = new Command(GotToMyPayments);
            AddToPaymentCommand = new Command(AddToPayment);
            ValidateAccountCommand = new Command(PerformValidateAccount);
            ValidateAmountCommand = new Command(PerformValidateAmount);
            ClearAllCommand = new Command(ClearInputFields);

            HomeCommandClicked = new Command(async () =>
            {
                await NavigateToHome();
            });

            // Clearing the error state before LoadData means the page opens with no validation
            // messages showing.
            ResetErrorMessageVisibility();

            // Creates Model here rather than in Initialize, so the bindings and commands have a
            // non-null Model as soon as the view model exists.
            LoadData();
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // The as cast yields null for any other payload type. SetData then leaves the
                // mode, details and category unset instead of throwing.
                PaymentDetailsNavData navData = navigationData as PaymentDetailsNavData;
                PaymentDetailsData = navData;

                // Refreshes the badge count from the local table first, then copies the navigation
                // data into the bindable properties.
                await LoadMyPayments();
                SetData();
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        private void SetData()
        {
            try
            {
                if (PaymentDetailsData != null)
                {
                    PaymentDetails = PaymentDetailsData.PaymentModeDetails;
                    PaymentMode = PaymentDetailsData.PaymentMode;
                    UtilityCategory = PaymentDetailsData.UtilityCategory;
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        private async void LoadMyPaymentsCallback()
        {
            try
            {
                await LoadMyPayments();
            }
            catch(Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Validates the account field on its own, using the same rules as the account part of
        /// ValidateInputFields. It shows at most one message: required when the trimmed value is
        /// empty, and not valid when regex checking is on and the pattern fails.
        /// </summary>
        private async void PerformValidateAccount()
        {
            IsAccountNumberErrorMessageVisible = false;
            ErrorMessageAccountNumber = string.Empty;

            if (string.IsNullOrWhiteSpace(Model.Value1Label.Trim()))
            {
                IsAccountNumberErrorMessageVisible = true;
                ErrorMessageAccountNumber = PaymentDetails.name + " is required";
                return;
            }
            else if (PaymentDetailsData.PaymentModeDetails.isRegexEnabled)
            {
                // Regex.Match succeeds when the pattern matches any part of the input. With a
                // pattern such as \d+, the value "AB12" still passes unless the pattern is
                // anchored. Letter case is ignored.
                if (!Regex.Match(Model.Value1Label.Trim(), PaymentDetailsData.PaymentModeDetails.regexPattern, RegexOptions.IgnoreCase).Success)
                {
                    IsAccountNumberErrorMessageVisible = true;
                    ErrorMessageAccountNumber = PaymentDetails.name + " is not valid";
                    return;
                }
            }
        }

        /// <summary>
        /// Validates the amount field on its own, with messages that format the limits to two
        /// decimals. For example, with minAmount 100 and input "50", the message reads "Minimum
        /// amount to pay is Rs.100.00". Parsing uses double.TryParse with the current culture.
        /// </summary>
        private async void PerformValidateAmount()
        {
            IsAmountErrorMessageVisible = false;
            ErrorMessageAmount = string.Empty;

            double? amount = null;
            if (double.TryParse(Model.Value2Label, out double amountVal))
            {
                amount = amountVal;
            }

            if (string.IsNullOrWhiteSpace(Model.Value2Label))
            {
                IsAmountErrorMessageVisible = true;
                ErrorMessageAmount = "Amount is required";
                return;
            }
            else
            {
                if (!double.TryParse(Model.Value2Label, out double amountVal1))
                {
                    IsAmountErrorMessageVisible = true;
                    ErrorMessageAmount = "Amount is not valid";
                    return;
                }
                else
                {
                    // The below-minimum branch does not return, so the maximum check still runs.
                    // Both can only fire together if minAmount is greater than maxAmount, and then
                    // the maximum message wins because it is written last.
                    if (amount != null && amount < PaymentDetailsData.PaymentModeDetails.minAmount)
                    {
                        IsAmountErrorMessageVisible = true;
                        ErrorMessageAmount = "Minimum amount to pay is Rs." + PaymentDetailsData.PaymentModeDetails.minAmount.ToString("0.00");
                    }
                    if (amount != null && amount > PaymentDetailsData.PaymentModeDetails.maxAmount)
                    {
                        IsAmountErrorMessageVisible = true;
                        ErrorMessageAmount = "Maximum amount to pay is Rs." + PaymentDetailsData.PaymentModeDetails.maxAmount.ToString("0.00");
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Opens My Payments and passes a callback that reloads the badge count, so rows removed
        /// there are reflected here when the user returns.
        /// </summary>
        private async void GotToMyPayments()
        {
            if (wasPressedMyPayments)
                return;

            wasPressedMyPayments = true;

            try
            {
                Action callback = () =>
                {
                    LoadMyPaymentsCallback();
                };

                await NavigationService.NavigateToAsync<MyPaymentsViewModel>(callback);
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
            finally
            {
                wasPressedMyPayments = false;
            }
        }

        /// <summary>
        /// Every step must pass before the next one runs: field validation, non-null mode, mode
        /// details and category, no duplicate in the local table, API account validation, optional
        /// template save, and finally the local insert. Any failure leaves the form as it is. The
        /// early return for a duplicate still runs the finally block, which releases the guard
        /// flag.
        /// </summary>
        private async void AddToPayment()
        {
            if (wasPressedAddToPayment)
                return;

            wasPressedAddToPayment = true;

            try
            {
                if (ValidateInputFields())
                {
                    if (PaymentDetailsData?.PaymentMode != null)
                    {
                        if (PaymentDetailsData?.PaymentModeDetails != null)
                        {
                            if (PaymentDetailsData?.UtilityCategory != null)
                            {
                                List<MyPaymentsTable> exists = null;

                                // For the Water category, every '/' is removed from the account
                                // number and the result is written back to Model. For example,
                                // "12/34/56" becomes "123456", so the duplicate check, the API
                                // call and the stored row all see the stripped value.
                                if (PaymentDetailsData.UtilityCategory.name == "Water")
                                {
                                    if (Model != null)
                                    {
                                        Model.Value1Label = string.Join("", Model?.Value1Label.Trim().Split('/'));
                                    }
                                }    
                                // GetMyPaymentsFromLocalDB returns null when the read fails. In
                                // that case, and when the table is empty, exists stays null, the
                                // count check below is false, and adding goes ahead.
                                var myPayments = await GetMyPaymentsFromLocalDB();
                                if (myPayments != null)
                                {
                                    if (myPayments?.Count != 0)
                                    {
                                        // A duplicate means the same category id, the same mode id
                                        // (compared as a string, matching how InsertMyPayments
                                        // stores it) and the same trimmed account value.
                                        exists = myPayments
                                                  .Where(o => o.PAYMENT_CATEGORY_ID == PaymentDetailsData.UtilityCategory.id &&
                                                  o.PAYMENT_MODE_ID == Convert.ToString(PaymentDetailsData.PaymentMode.id) && 
                                                  o.DETAILS_VALUE == Model?.Value1Label.Trim()).ToList();
                                    }
                                }


                                if (exists?.Count > 0)
                                {
                                    await DialogService.ShowAlertAsync(
                                    $"A payment for the selected account number is already added to My Payments.",
                                     "Message",
                                      Constants.DEFAULT_ALERT_OKBUTTON);

                                    return;
                                }
                                else
                                {
                                    // On success, ValidateAccount overwrites Model.Value1Label
                                    // with the account number returned by the server. The template
                                    // and the inserted row therefore use the server's form of the
                                    // number.
                                    var isValid = await ValidateAccount(Model.Value1Label.Trim(), PaymentDetailsData.PaymentModeDetails.id);
                                    if (isValid)
                                    {
                                        // Starts as true so the insert proceeds when no template
                                        // was requested. A requested template that fails to save
                                        // blocks the insert, and SaveTemplate has already shown
                                        // its own alert.
                                        var isTemplateSaved = true;
                                        //To save a new template
                                        if (Model.IsTemplateSelected)
                                        {
                                            isTemplateSaved = await SaveTemplate(PaymentDetailsData);
                                        }

                                        if (isTemplateSaved)
                                        {
                                            var mbResult = await InsertMyPayments(PaymentDetailsData);
                                            if (mbResult)
                                            {
                                                NotificationPopup snackBar = new NotificationPopup(200)
                                                {
                                                    Message = "Payment added to My Payments",
                                                };
                                                await PopupNavigation.Instance.PushAsync(snackBar);
                                                // The badge is refreshed after the new row is
                                                // inserted, and the form is cleared only on success,
                                                // so a failed insert keeps the user's input.
                                                await LoadMyPayments();
                                                ClearInputFields();
                                            }
                                            else
                                            {
                                                await DialogService.ShowAlertAsync(
                                                  Constants.DEFAULT_UTILITY_ERROR,
                                                   "Message",
                                                    "OK");
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }

                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
            finally
            {
                wasPressedAddToPayment = false;
            }
        }


        /// <summary>
        /// Unlike the single-field validators, every check runs and failures are collected in
        /// isValid, so account and amount errors can show at the same time. The limits appear in
        /// default number formatting: a minAmount of 100.5 reads "Rs.100.5" and 100 reads "Rs.100".
        /// Exceptions are tracked and rethrown, and AddToPayment catches them.
        /// </summary>
        private bool ValidateInputFields()
        {
            try
            {
                ResetErrorMessageVisibility();

                double? amount = null;
                bool isValid = true;

                // The amount is parsed once up front. The range checks below use this nullable
                // value, while the TryParse inside the else only decides between "not valid" and
                // the range checks.
                if (double.TryParse(Model.Value2Label, out double amountVal))
                {
                    amount = amountVal;
                }

                if (string.IsNullOrWhiteSpace(Model.Value1Label.Trim()))
                {
                    IsAccountNumberErrorMessageVisible = true;
                    ErrorMessageAccountNumber = PaymentDetails.name + " is required";
                    isValid = false;
                }
                else if (PaymentDetailsData.PaymentModeDetails.isRegexEnabled)
                {
                    if (!Regex.Match(Model.Value1Label.Trim(), PaymentDetailsData.PaymentModeDetails.regexPattern, RegexOptions.IgnoreCase).Success)
                    {
                        IsAccountNumberErrorMessageVisible = true;
                        ErrorMessageAccountNumber = PaymentDetails.name + " is not valid";
                        isValid = false;
                    }
                }
                    

                if (string.IsNullOrWhiteSpace(Model.Value2Label))
                {
                    IsAmountErrorMessageVisible = true;
                    ErrorMessageAmount = "Amount is required";
                    isValid = false;
                }
                else
                {
                    if (!double.TryParse(Model.Value2Label, out double amountVal1))
                    {
                        IsAmountErrorMessageVisible = true;
                        ErrorMessageAmount = "Amount is not valid";
                        isValid = false;
                    }
                    else
                    {
                        if (amount != null && amount < PaymentDetailsData.PaymentModeDetails.minAmount)
                        {
                            IsAmountErrorMessageVisible = true;
                            ErrorMessageAmount = $"Minimum amount to pay is Rs.{PaymentDetailsData.PaymentModeDetails.minAmount}";
                            isValid = false;
                        }
                        if (amount != null && amount > PaymentDetailsData.PaymentModeDetails.maxAmount)
                        {
                            IsAmountErrorMessageVisible = true;
                            ErrorMessageAmount = $"Maximum amount to pay is Rs.{PaymentDetailsData.PaymentModeDetails.maxAmount}";
                            isValid = false;
                        }
                    }
                }

                return isValid;
            }
            catch (Exception exception)
            {
                TrackError(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Messages are set to null here, while the single-field validators set them to empty
        /// strings. Both leave nothing visible because the visibility flags are cleared too.
        /// </summary>
        private void ResetErrorMessageVisibility()
        {
            try
            {
                IsAccountNumberErrorMessageVisible = false;
                IsAmountErrorMessageVisible = false;
                ErrorMessageAccountNumber = null;
                ErrorMessageAmount = null;
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Also clears the template choice, so after a successful add the next entry does not save
        /// a template unless the user selects it again.
        /// </summary>
        private void ClearInputFields()
        {
            if (Model != null)
            {
                Model.Value1Label = string.Empty;
                Model.Value2Label = string.Empty;
                Model.IsTemplateSelected = false; 
            }

            ResetErrorMessageVisibility();
        }

        private void LoadData()
        {
            try
            {

                // Only Key2Label is given a caption here. Value1Label and Value2Label start as
                // empty strings so the Trim and TryParse calls never see null.
                Model = new UtilityAddToPaymentModel
                {
                    Value1Label = "",
                    Key2Label = "Amount (Rs.)",
                    Value2Label = "",
                    TermsDescription = "Save as template (You can save this as a template now and use for future payments through My Templates page in Utility Payments)"
                };
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Public and awaited both by Initialize and after a successful insert. A null read result
        /// leaves the badge exactly as it was.
        /// </summary>
        public async Task LoadMyPayments()
        {
            try
            {
                var myPayments = await GetMyPaymentsFromLocalDB();
                if (myPayments != null)
                {
                    if (myPayments.Count > 0)
                    {
                        PaymentsItemCount = myPayments.Count;
                        IsPaymentsCountVisible = true;
                    }
                    else
                    {
                        IsPaymentsCountVisible = false;
                    }

                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
        }

        /// <summary>
        /// Returns null instead of throwing when the repository call fails or its result is not a
        /// List of MyPaymentsTable, because the failing cast is caught and tracked as well.
        /// </summary>
        private async Task<List<MyPaymentsTable>> GetMyPaymentsFromLocalDB()
        {
            List<MyPaymentsTable> myPayments = null;
            try
            {
                var response = await MyPaymentsRepository.GetAllRecords();
                myPayments = (List<MyPaymentsTable>)response;
            }
            catch (Exception exception)
            {
                TrackError(exception);
            }
            return myPayments;
        }

        private async Task NavigateToHome()
        {
            await NavigationService.NavigateToHomePage();
        }

        /// <summary>
        /// Builds one local row with a fresh GUID as its key and stores the ids as strings.
        /// double.Parse cannot fail here on the AddToPayment path, because ValidateInputFields has
        /// already parsed the same text with the same culture. The repository's bool result is
        /// returned, and exceptions are tracked and rethrown.
        /// </summary>
        public async Task<bool> InsertMyPayments(PaymentDetailsNavData obj)
        {
            try
            {
                var myPaymentsResult = new MyPaymentsTable()
                {
                    ID = Guid.NewGuid().ToString(),
                    ITEM_ID = obj.PaymentModeDetails.id.ToString(),
                    PAYMENT_MODE_ID = obj.PaymentMode.id.ToString(),
                    PAYMENT_CATEGORY_ID = obj.UtilityCategory.id,
                    TITLE = obj.PaymentMode.name,
                    DESCRIPTION = obj.PaymentModeDetails.name,
                    AMOUNT = double.Parse(Model.Value2Label),
                    DETAILS_VALUE = Model.Value1Label.Trim(),
                    ICON_SOURCE = obj.PaymentMode.imageUrl,
                    MIN_VALUE = obj.PaymentModeDetails.minAmount,
                    MAX_VALUE = obj.PaymentModeDetails.maxAmount
                };


                return await MyPaymentsRepository.InsertRecord(myPaymentsResult);

            }
            catch (Exception exception)
            {
                TrackError(exception);
                throw exception;
            }
        }

        /// <summary>
        /// Sends a save request for one template whose nickname is the trimmed account number
        /// followed by " Template", with templateId 0 and isActive true. It returns true only when
        /// the HTTP call succeeds and the body reports isSuccess. Every other outcome shows an
        /// alert and returns false, using the first server error description when one is present.
        /// The loading indicator is hidden on every path, including exceptions, which are rethrown.
        /// </summary>
        public async Task<bool> SaveTemplate(PaymentDetailsNavData obj)
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);

                var templateAttributes = new UtilityTemplatesRequestAttributes()
                {
                    referenceNumber = Model.Value1Label.Trim(),
                    utilityPaymentModeDetailId = obj.PaymentModeDetails.id,
                    nickName = Model.Value1Label.Trim() + " Template",
                    isActive = true,
                    templateId = 0,
                };

                var templateInputs = new List<UtilityTemplatesRequestAttributes>()
                {
                    templateAttributes
                };

                var templatesModel = new UtilityTemplatesRequestModel()
                {
                    action = Constants.TEMPLATES_SAVE,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE,
                    attributes = templateInputs
                };

                var serializedJson = JsonConvert.SerializeObject(templatesModel);
                var httpResult = await ApiManager.UtilityTemplates(templatesModel);

                // A non-success status code skips deserialization entirely and shows the default
                // template error message.
                if (httpResult.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();

                    var result = await ApiResponseDeserializer.GetResponseDeserialized<UtilityTemplatesResponseModel>(httpResult);
                    if (result.isSuccess)
                    {
                        return true;
                    }
                    else
                    {
                        DialogService.HideLoading();

                        if (result.error != null && result.error.Count > 0)
                        {
                            await DialogService.ShowAlertAsync(
                              result.error[0].description,
                               "Message",
                                "OK");
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(
                            Constants.DEFAULT_SAVE_TEMPLATE_ERROR,
                             "Message",
                              "OK");
                        }
                    }
                }
                else
                {
                    DialogService.HideLoading();

                    await DialogService.ShowAlertAsync(
                    Constants.DEFAULT_SAVE_TEMPLATE_ERROR,
                     "Message",
                      "OK");
                }

                return false;
            }
            catch (Exception exception)
            {
                TrackError(exception);
                DialogService.HideLoading();
                throw exception;
            }
        }

        /// <summary>
        /// Checks the account number with the server for the given payment mode detail id. On
        /// success it writes the returned account number back into Model.Value1Label and returns
        /// true. A failed body shows the server's message when a result is present, and otherwise a
        /// default validation message. A failed HTTP status shows an error alert before hiding the
        /// loading indicator. Exceptions hide the loading indicator and are rethrown to
        /// AddToPayment.
        /// </summary>
        public async Task<bool> ValidateAccount(string acctNumber, int paymentModeId)
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);

                var validateAccountRequest = new ValidateAccountRequestModel();
                validateAccountRequest.accountNumber = acctNumber;
                validateAccountRequest.paymentModeDetailId = paymentModeId;
                validateAccountRequest.clientId = Constants.CLIENT_ID;
                validateAccountRequest.deviceId = Constants.DEVICE_ID;
                validateAccountRequest.deviceType = Constants.DEVICE_TYPE;

                var serializedJson = JsonConvert.SerializeObject(validateAccountRequest);
                var httpResult = await ApiManager.ValidateAccount(validateAccountRequest);

                if (httpResult.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();

                    ValidateAccountResponseModel validateAccountResponse = await ApiResponseDeserializer.GetResponseDeserialized<ValidateAccountResponseModel>(httpResult);

                    // Both the true and false returns below depend on isSuccess from the body, not
                    // only on the HTTP status.
                    if (validateAccountResponse.isSuccess)
                    {
                        Model.Value1Label = validateAccountResponse.result.accountNumber;
                        return true;
                    }
                    else
                    {
                        DialogService.HideLoading();

                        if (validateAccountResponse.result != null)
                        {
                            await DialogService.ShowAlertAsync(
                              validateAccountResponse.result.messgae,
                               "Message",
                                "OK");
                        }
                        else
                        {
                            await DialogService.ShowAlertAsync(
                              Constants.ADDPAYMENT_VALIDATION_MESSAGE,
                               "Message",
                                "OK");
                        }

                        return false;
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync(
                              Constants.DEFAULT_VALIDATE_UTILITY_ADD_ERROR,
                               "Message",
                                "OK");
                    DialogService.HideLoading();
                    return false;
                }
            }
            catch (Exception exception)
            {
                TrackError(exception);
                DialogService.HideLoading();
                throw exception;
            }
        }
    }
}
