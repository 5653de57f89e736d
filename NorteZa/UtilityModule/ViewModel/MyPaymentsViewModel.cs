/*
 * Backs a list page of saved payments. LoadMyPayments reads every record from the payments
 * repository, turns each one into a MyPaymentModel in one shared observable collection, and sets
 * an empty-view flag. The user can delete rows and edit amounts. Going to the details page first
 * checks every amount against its row's limits, then writes the amounts back to the repository,
 * and only then navigates. Initialize may receive an Action, which is kept and invoked by the back
 * command. Each command handler uses its own wasPressed flag to ignore repeat taps while its async
 * work runs, and clears the flag in finally.
 */
using Acr.UserDialogs;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.View;
using NorteZa.UtilityModule.ViewModel;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    public class MyPaymentsViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Created once in the constructor. LoadMyPayments clears and refills this same instance
        /// rather than replacing it, so bindings to it see the new rows without a property change.
        /// </summary>
        private ObservableCollection<MyPaymentModel> _myPayments;
        #endregion

        #region Callback_Fields
        /// <summary>
        /// Set only when Initialize receives non-null navigation data. Until then it is null, which
        /// is why the back handler invokes it with ?.
        /// </summary>
        Action GoBackRefreshCallback;
        #endregion

        #region ApiDeserializers_And_Respositories
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;
        #endregion

        #region Public_Properties
        public string PageTitle { get; set; }

        /// <summary>
        /// Starts as the same green used by the other utility view models. The setter raises a
        /// change only when the new color differs.
        /// </summary>
        private Color _pageBackgroundColor = Color.FromHex("#60ba46");

        public Color PageBackgroundColor
        {
            get
            {
                return _pageBackgroundColor;
            }
            set
            {
                if (_pageBackgroundColor != value)
                {
                    _pageBackgroundColor = value;
                    OnPropertyChanged("PageBackgroundColor");
                }
            }
        }

        public ObservableCollection<MyPaymentModel> MyPayments
        {
            get
            {
                return _myPayments;
            }
            set
            {
                if (_myPayments != value)
                {
                    _myPayments = value;
                    OnPropertyChanged("MyPayments");
                }
            }
        }
        #endregion

        #region Visibilities
        /// <summary>
        /// Set by LoadMyPayments after each refill: true when no rows were added. The setter raises
        /// a change even when the value is unchanged.
        /// </summary>
        private bool _isEmptyViewVisible;
        public bool IsEmptyViewVisible
        {
            get
            {
                return _isEmptyViewVisible;
            }
            set
            {
                _isEmptyViewVisible = value;
                OnPropertyChanged("IsEmptyViewVisible");
            }
        }
        #endregion

        #region Navigation_Commands
        public ICommand NavigateBackCommand { get; set; }
        public ICommand MyPaymentsDetailsCommand { get; set; }
        public ICommand DeletePaymentCommand { get; set; }
        public ICommand AddNewPaymentCommand { get; set; }
        #endregion

        #region ButtonClick_Flags
        /// <summary>
        /// Each flag is set on entry to its handler and cleared in finally. A second tap while the
        /// first call is still awaiting returns at once.
        /// </summary>
        private bool wasPressedGoToMyPaymentsDetails = false;
        private bool wasPressedDeletePayment = false;
        private bool wasPressedAddNewPayment = false;
        private bool wasPressedBack = false;
        #endregion

        public MyPaymentsViewModel(IApiResponseDeserializer apiResponseDeserializer, IViewModelRepositoryService<MyPaymentsRepositoryService> myPaymentsRepository)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            MyPaymentsRepository = myPaymentsRepository;
            _myPayments = new ObservableCollection<MyPaymentModel>();
            NavigateBackCommand = new Command(PerformGoBack);
            MyPaymentsDetailsCommand = new Command(PerformGoToMyPaymentsDetails);
            DeletePaymentCommand = new Command(DeletePayment);
            AddNewPaymentCommand = new Command(PerformGotToAddNewPayment);
        }

        #region Action_Methods
        /// <summary>
        /// Shows a loading dialog, then pops back to HomaMaincategoryPage and pushes
        /// UtilityPaymentsViewModel. The pages are the same whatever IsPageAvailableInStack
        /// returns.
        /// </summary>
        private async void PerformGotToAddNewPayment()
        {

            if (wasPressedAddNewPayment)
            {
                return;
            }
            wasPressedAddNewPayment = true;
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Clear);
                if (await NavigationService.IsPageAvailableInStack(typeof(UtilityPaymentsPage)))
                {
                    await NavigationService.PopToPage(typeof(HomaMaincategoryPage));
                    await NavigationService.NavigateToAsync<UtilityPaymentsViewModel>();
                }
                else
                {
                    await NavigationService.PopToPage(typeof(HomaMaincategoryPage));
                    await NavigationService.NavigateToAsync<UtilityPaymentsViewModel>();
                }
                // HideLoading is called on the success path and again in catch, so the loading
                // dialog closes whether navigation succeeds or throws.
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex, null);
            }
            finally
            {
                wasPressedAddNewPayment = false;
            }

        }

        /// <summary>
        /// Only invokes the callback passed in through Initialize. Nothing here pops the page; with
        /// no callback, the command does nothing visible.
        /// </summary>
        private async void PerformGoBack()
        {
            if (wasPressedBack)
            {
                return;
            }
            wasPressedBack = true;
            try
            {
                GoBackRefreshCallback?.Invoke();
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
            finally
            {
                wasPressedBack = false;
            }
            await Task.CompletedTask;
        }
        #endregion

        #region DataFlow
        /// <summary>
        /// navigationData is cast straight to Action. Any other non-null type throws
        /// InvalidCastException: it is tracked, the loading dialog is hidden, and LoadMyPayments is
        /// not reached.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                if (navigationData != null)
                {
                    Action goBackRefreshCallback = (Action)navigationData;
                    GoBackRefreshCallback = goBackRefreshCallback;
                }
                await LoadMyPayments();
                DialogService.HideLoading();
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex, null);
            }
        }

        /// <summary>
        /// Validation runs over every row first, and it sets error text on the rows that fail. Only
        /// when all rows pass are the amounts saved and the details page opened; otherwise the user
        /// stays here with the errors shown.
        /// </summary>
        private async void PerformGoToMyPaymentsDetails()
        {
            if (wasPressedGoToMyPaymentsDetails)
            {
                return;
            }
            wasPressedGoToMyPaymentsDetails = true;
            try
            {
                var areValidAmounts = ValidateUpdatedAmounts();
                if (areValidAmounts)
                {
                    await UpdatePayments();
                    await NavigationService.NavigateToAsync<MyPaymentsDetailsViewModel>();
                }
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
            finally
            {
                wasPressedGoToMyPaymentsDetails = false;
            }
        }

        /// <summary>
        /// sender is the command parameter, expected to be the tapped row's MyPaymentModel. For any
        /// other value nothing is removed, but the list is still reloaded.
        /// </summary>
        private async Task PerformDeletePayment(object sender)
        {
            if (wasPressedDeletePayment)
            {
                return;
            }
            wasPressedDeletePayment = true;
            try
            {
                var queryResult = sender as MyPaymentModel;
                if (queryResult != null)
                {
                    await MyPaymentsRepository.RemoveRecord(queryResult.Id);
                }
                await LoadMyPayments();
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
            finally
            {
                wasPressedDeletePayment = false;
            }
        }

        /// <summary>
        /// Clears the collection and rebuilds it from the repository result, cast to
        /// List&lt;MyPaymentsTable&gt;. An AMOUNT of 0 or less becomes an empty string, so a new
        /// payment shows a blank field. For example, 1500 becomes "1500.00".
        /// </summary>
        public async Task LoadMyPayments()
        {
            try
            {
                var myPayments = (List<MyPaymentsTable>)await MyPaymentsRepository.GetAllRecords();
                MyPayments.Clear();
                if (myPayments.Count > 0)
                {
                    foreach (var myPayment in myPayments)
                    {
                        MyPayments.Add(new MyPaymentModel
                        {
                            Id = myPayment.ID,
                            PaymentModeDetailsId = myPayment.ITEM_ID,
                            Amount = myPayment.AMOUNT > 0 ? myPayment.AMOUNT.ToString("0.00") : "",
                            Title = myPayment.TITLE,
                            PhoneNumber = myPayment.DETAILS_VALUE,
                            IconSource = myPayment.ICON_SOURCE,
                            Description = myPayment.DESCRIPTION,
                            MaxValue = myPayment.MAX_VALUE,
                            MinValue = myPayment.MIN_VALUE
                        });
                    }
                }
                // The flag is set from the collection after the refill, so it is also true when
                // the repository returns an empty list.
                if (MyPayments.Count > 0)
                {
                    IsEmptyViewVisible = false;
                }
                else
                {
                    IsEmptyViewVisible = true;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
        }

        /// <summary>
        /// For each row, fetches the stored record by Id and overwrites only its AMOUNT. If the
        /// text does not parse, TryParse leaves amount at 0. That is saved, and LoadMyPayments
        /// later shows it as blank. If an exception occurs, the loop stops, and rows already
        /// updated stay updated.
        /// </summary>
        private async Task UpdatePayments()
        {
            try
            {
                foreach (var paymentModel in MyPayments)
                {
                    var record = await MyPaymentsRepository.GetRecord(new MyPaymentsTable() { ID = paymentModel.Id });
                    if (record != null)
                    {
                        double.TryParse(paymentModel.Amount, out double amount);
                        var payment = (MyPaymentsTable)record;
                        payment.AMOUNT = amount;
                        await MyPaymentsRepository.UpdateRecord(payment);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
        }

        /// <summary>
        /// Clears each row's error state, then checks it: text that does not parse (including "")
        /// gets "Amount is not valid". Range checks apply only if MinValue or MaxValue is non-zero.
        /// A MaxValue of 0 means no upper limit. For example, with Min 100 and Max 0, "50" gives
        /// "Minimum amount to pay is Rs. 100.00" and "5000" passes. Every row is checked, so all
        /// errors show at once.
        /// </summary>
        private bool ValidateUpdatedAmounts()
        {
            try
            {
                var isValidated = true;
                foreach (var paymentModel in MyPayments)
                {
                    double? enteredValue = null;
                    if (double.TryParse(paymentModel.Amount, out var amount))
                    {
                        enteredValue = amount;
                    }
                    paymentModel.IsErrorAmountVisible = false;
                    paymentModel.ErrorMessage = string.Empty;
                    if (!double.TryParse(paymentModel.Amount, out _))
                    {
                        paymentModel.IsErrorAmountVisible = true;
                        paymentModel.ErrorMessage = "Amount is not valid";
                        isValidated = false;
                    }
                    else if (enteredValue.HasValue && (paymentModel.MinValue != 0 || paymentModel.MaxValue != 0))
                    {
                        if (enteredValue < paymentModel.MinValue)
                        {
                            var minimumValue = paymentModel.MinValue.ToString("0.00");
                            paymentModel.IsErrorAmountVisible = true;
                            paymentModel.ErrorMessage = string.Concat("Minimum amount to pay is Rs. ", minimumValue);
                            isValidated = false;
                        }
                        else if (paymentModel.MaxValue != 0 && enteredValue > paymentModel.MaxValue)
                        {
                            var maximumValue = paymentModel.MaxValue.ToString("0.00");
                            paymentModel.IsErrorAmountVisible = true;
                            paymentModel.ErrorMessage = string.Concat("Maximum amount to pay is Rs. ", maximumValue);
                            isValidated = false;
                        }
                    }
                }
                return isValidated;
            }
            catch(Exception ex)
            {
                TrackError(ex, null);
                // The exception is rethrown, so PerformGoToMyPaymentsDetails falls into its own
                // catch and neither saves nor navigates.
                throw ex;
            }
        }

        /// <summary>
        /// Adapter used by DeletePaymentCommand. Command passes the parameter as object, and the
        /// async Task method is awaited from this async void handler.
        /// </summary>
        private async void DeletePayment(object obj)
        {
            await PerformDeletePayment(obj);
        }
        #endregion
    }
}
