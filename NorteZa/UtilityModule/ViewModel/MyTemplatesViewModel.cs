/*
 * Drives a screen that lists the user's saved utility payment templates and lets the user tick
 * some of them, then either add them to a local payment cart or delete them on the server.
 * Initialize loads payment reference data (mode details with minimum and maximum amounts) from the
 * server, then the template list, then the cart rows from the local repository. SetData then
 * cross-marks templates whose reference number is already in the cart. The add and delete commands
 * both work from the checked, enabled templates and finish by reloading and rerunning SetData. The
 * edit and My Payments pages receive callbacks so they can trigger the same reload-and-mark
 * sequence after they change templates or the cart.
 */
using NorteZa.Services.Multilingual;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.View;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using NorteZa.HomeModule.HomePage.Model;

namespace NorteZa.UtilityModule.ViewModel
{
    public partial class MyTemplatesViewModel : BaseViewModel
    {
        /// <summary>
        /// Number of rows in the local payment cart; only refreshed when the cart holds at least
        /// one row.
        /// </summary>
        private int _cartCount;
        /// <summary>
        /// Set true when the cart has at least one row and false when it is empty; it stays false,
        /// its default, if the repository returns null.
        /// </summary>
        private bool _isCartCountVisible;
        /// <summary>
        /// Null until LoadUtilityTemplates receives at least one template; each later successful
        /// load swaps in a new collection instead of editing this one.
        /// </summary>
        private ObservableCollection<MyTemplateModel> _mytemplates;
        /// <summary>
        /// Turns the HTTP responses from ApiManager into typed response models in
        /// LoadUtilityDetails, LoadUtilityTemplates and DeleteUtilityTemplates.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Local cart store: LoadMyPayments reads it through GetAllRecords and InsertMyPayments
        /// writes it through InsertRecord.
        /// </summary>
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;

        /// <summary>
        /// Re-entry guards: each async void handler returns at once while its flag is set and
        /// clears the flag in finally, so a double tap starts the action only once.
        /// </summary>
        private bool wasPressedAddToPayments;
        private bool wasPressedEdit;
        private bool wasPressedMyPayments;
        private bool wasPressedDeleteSelected;
        private bool wasPressedLeanMore;

        /// <summary>
        /// Payment categories from the initial-data response; replaced only when the response
        /// carries a list.
        /// </summary>
        private ObservableCollection<ReferenceDataResult> _utilityPayments;
        private ObservableCollection<PaymentModesResultModel> _paymentsModes;
        /// <summary>
        /// InsertMyPayments looks entries up by id against a template's ModeDetailId to copy the
        /// minimum and maximum amounts into each new cart row.
        /// </summary>
        private ObservableCollection<PaymentModeDetailsResultModel> _paymentsModeDetails;

        public ObservableCollection<PaymentModesResultModel> PaymentModes
        {
            get
            {
                return _paymentsModes;
            }
            set
            {
                _paymentsModes = value;
                OnPropertyChanged(nameof(PaymentModes));
            }
        }

        public ObservableCollection<PaymentModeDetailsResultModel> PaymentModeDetails
        {
            get { return _paymentsModeDetails; }
            set
            {
                _paymentsModeDetails = value;
                OnPropertyChanged(nameof(PaymentModeDetails));
            }
        }

        public ObservableCollection<ReferenceDataResult> UtilityPayments
        {
            get
            {
                return _utilityPayments;
            }
            set
            {
                _utilityPayments = value;
                OnPropertyChanged(nameof(UtilityPayments));
            }
        }

        /// <summary>
        /// The last cart snapshot from LoadMyPayments; it is assigned even when the repository
        /// returns null, and SetData then skips its work.
        /// </summary>
        public List<MyPaymentsTable> MyPayments { get; set; }

        private bool _isMyPaymentsContentVisible;

        /// <summary>
        /// ToggleContentVisibility sets this and IsMyPaymentsEmptyViewVisible as opposites, so
        /// after any template load exactly one of the two is true.
        /// </summary>
        public bool IsMyPaymentsContentVisible
        {
            get { return _isMyPaymentsContentVisible; }
            set
            {
                _isMyPaymentsContentVisible = value;
                OnPropertyChanged(nameof(IsMyPaymentsContentVisible));
            }
        }
        private bool _isMyPaymentsEmptyViewVisible;

        public bool IsMyPaymentsEmptyViewVisible
        {
            get
            {
                return _isMyPaymentsEmptyViewVisible;
            }
            set
            {
                _isMyPaymentsEmptyViewVisible = value;
                OnPropertyChanged(nameof(IsMyPaymentsEmptyViewVisible));
            }
        }

        /// <summary>
        /// IsEnabledDeleteAll always returns true and never reads this field.
        /// </summary>
        private bool _isEnabledDeleteAll;

        /// <summary>
        /// PerformDeleteSelected and RefreshIsSelected raise change notifications for this name so
        /// bindings read it again.
        /// </summary>
        public bool IsEnabledDeleteAll
        {
            get
            {
                return true;
            }
        }

        public ICommand NavigateBackCommand { get; set; }
        public ICommand AddToPaymentsCommand { get; set; }
        public ICommand ICommandDeleteSelected { get; set; }
        public ICommand MyPaymentsCommand { get; set; }
        public ICommand EditCommand { get; set; }
        public ICommand LearnMoreCommand { get; set; }
        public ICommand HomeCommandClicked { get; set; }

        /// <summary>
        /// The cart badge number, written only by LoadMyPayments when the cart holds rows.
        /// </summary>
        public int CartCount
        {
            get
            {
                return _cartCount;
            }
            set
            {
                _cartCount = value;
                OnPropertyChanged(nameof(CartCount));
            }
        }

        public bool IsCartCountVisible
        {
            get
            {
                return _isCartCountVisible;
            }
            set
            {
                _isCartCountVisible = value;
                OnPropertyChanged(nameof(IsCartCountVisible));
            }
        }

        public string PageTitle { get; set; }

        private Xamarin.Forms.Color _pageBackgroundColor = Xamarin.Forms.Color.FromHex("#60ba46");

        public Xamarin.Forms.Color PageBackgroundColor
        {
            get
            {
                return _pageBackgroundColor;
            }
            set
            {
                // Comparing first means setting the same color again raises no change
                // notification.
                if (_pageBackgroundColor != value)
                {
                    _pageBackgroundColor = value;
                    OnPropertyChanged(nameof(PageBackgroundColor));
                }
            }
        }

        public ObservableCollection<MyTemplateModel> MyTemplates
        {
            get { return _mytemplates; }
            set
            {
                // This is a reference comparison, so assigning the same collection instance raises
                // nothing; LoadUtilityTemplates always assigns a new instance, so its loads always
                // notify.
                if (_mytemplates != value)
                {
                    _mytemplates = value;
                    OnPropertyChanged(nameof(MyTemplates));
                }
            }
        }

        /// <summary>
        /// Order matters: details first so PaymentModeDetails is filled before any cart insert
        /// needs min and max amounts, then templates, then the cart rows that SetData matches
        /// against the templates.
        /// </summary>
        public MyTemplatesViewModel(IApiResponseDeserializer apiResponseDeserializer, IViewModelRepositoryService<MyPaymentsRepositoryService> myPaymentsRepository)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            MyPaymentsRepository = myPaymentsRepository;
            // Each command wraps an async void handler that Xamarin.Forms.Command calls without
            // awaiting, so each handler catches its own exceptions or lets them escape to the UI
            // thread.
            NavigateBackCommand = new Xamarin.Forms.Command(PerformNavigateBack);
            AddToPaymentsCommand = new Xamarin.Forms.Command(PerformAddToPayments);
            ICommandDeleteSelected = new Xamarin.Forms.Command(PerformDeleteSelected);
            MyPaymentsCommand = new Xamarin.Forms.Command(PerformGoToMyPayments);
            EditCommand = new Xamarin.Forms.Command(PerformEdit);
            LearnMoreCommand = new Xamarin.Forms.Command(PerformOpenLeanMore);
            HomeCommandClicked = new Xamarin.Forms.Command(PerformNavigateHome);
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // Each of the three loads catches and logs its own errors, so a failed call still
                // lets the next one run and SetData works with whatever lists did arrive.
                await LoadUtilityDetails();
                await LoadUtilityTemplates();
                await LoadMyPayments();

                SetData();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            // Runs after loading whether or not any load or SetData failed, since the catch above
            // only logs.
            await base.Initialize(navigationData);
        }

        /// <summary>
        /// Marks each template that is already in the cart as checked and disabled, matched by
        /// DETAILS_VALUE against PhoneNumber. Every other template is reset to unchecked and
        /// enabled, so this also clears earlier selections.
        /// </summary>
        private void SetData()
        {
            // Does nothing if either list is still null, for example when a load failed, so
            // template flags keep their previous state.
            if (MyTemplates != null && MyPayments != null)
            {
                // The work is templates times cart rows; for example 5 templates and 3 cart rows
                // give 15 comparisons, and duplicate cart rows just set the same flags again.
                if (MyTemplates.Count > 0)
                {
                    foreach (MyTemplateModel template in MyTemplates)
                    {
                        // Resetting first means a template whose row was removed from the cart
                        // becomes selectable again on the next pass.
                        template.IsChecked = false;
                        template.IsCardEnabled = true;
                        if (MyPayments.Count > 0)
                        {
                            foreach (MyPaymentsTable mpt in MyPayments)
                            {
                                // Matching uses the reference number alone, so two templates with
                                // the same PhoneNumber are both marked when either one's number is
                                // in the cart.
                                if (mpt.DETAILS_VALUE == template.PhoneNumber)
                                {
                                    template.IsChecked = true;
                                    template.IsCardEnabled = false;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The flag is cleared as soon as PushAsync completes, so it guards only against taps that
        /// arrive while the popup is being pushed.
        /// </summary>
        private async void PerformOpenLeanMore()
        {
            if (wasPressedLeanMore)
            {
                return;
            }

            wasPressedLeanMore = true;

            try
            {
                MyTemplatesLearnMorePopup popup = new MyTemplatesLearnMorePopup(NavigationService);
                await PopupNavigation.Instance.PushAsync(popup);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedLeanMore = false;
            }

        }

        /// <summary>
        /// Has no re-entry guard, unlike the other navigation handlers.
        /// </summary>
        public async void PerformGotToAddNewPayment()
            {
            try
            {
                // Opens the page that lists utility payments by page and view-model type, passing
                // no navigation data.
                await NavigationService.NavigateToSpecificPage(typeof(UtilityPaymentsPage), typeof(UtilityPaymentsViewModel));
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Gets the is enabled delete all.
        /// </summary>
        /// <returns></returns>
        private bool GetIsEnabledDeleteAll()
        {
            // Any exception in the query is logged and reported as false.
            try
            {

                // True only when at least one template is checked; null or empty MyTemplates gives
                // false.
                var items = MyTemplates?.Where(m => m.IsChecked == true).ToList();
                if (items != null)
                {
                    if (items.Count > 0)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                return false;
            }
        }

        /// <summary>
        /// MyTemplates is passed as it stands, which is null if no template list has been loaded
        /// yet.
        /// </summary>
        private async void PerformEdit()
        {
            if (wasPressedEdit)
            {
                return;
            }

            wasPressedEdit = true;
            try
            {
                // The edit page gets the same collection instance plus LoadMyTemplatesRefresh, so
                // it can ask for templates, cart or both to be reloaded after returning.
                MyTemplatesNavData navData = new MyTemplatesNavData(MyTemplates, LoadMyTemplatesRefresh);
                // The guard clears once the edit page has been pushed; any reload after the user
                // returns comes through LoadMyTemplatesRefresh instead.
                await NavigationService.NavigateToAsync<MyTemplatesEditViewModel>(navData);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedEdit = false;
            }
        }

        /// <summary>
        /// Only checked templates that are still enabled are sent; templates already in the cart
        /// are disabled and so never deleted from here.
        /// </summary>
        public async void PerformDeleteSelected()
        {
            if (wasPressedDeleteSelected)
            {
                return;
            }

            wasPressedDeleteSelected = true;
            try
            {
                // Null means no template was both checked and enabled, which leads to the alert
                // below instead of a confirmation.
                var deleteItems = GetSelectedMyTemplatesRequestModels(false);
                if (deleteItems != null)
                {
                    // The request goes out only after the user confirms; Cancel leaves everything
                    // unchanged.
                    bool result = await DialogService.ShowConfirmAsync("Are you sure you want to delete selected template(s) ? ", "Delete", "Yes", "Cancel");
                    if (result == true)
                    {
                        await DeleteUtilityTemplates(deleteItems);
                        // Raised after every confirmed delete attempt, whether or not the server
                        // reported success.
                        OnPropertyChanged("IsEnabledDeleteAll");
                    }
                }
                else
                {
                    await DialogService.ShowAlertAsync("No template(s) selected", "Message", "OK");
                }

            }
            catch (Exception)
            {
                return;
            }
            finally
            {
                wasPressedDeleteSelected = false;
            }
        }

        /// <summary>
        /// Passed to the My Payments page so the cart count and template flags are rebuilt when the
        /// cart changes there.
        /// </summary>
        private async void LoadMyPaymentsCallback()
        {
            try
            {
                // The My Payments page cannot await this async void callback, so the reload can
                // finish after control has returned to that page.
                await LoadMyPayments();
                SetData();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async void PerformGoToMyPayments()
        {
            if (wasPressedMyPayments)
            {
                return;
            }

            wasPressedMyPayments = true;

            try
            {
                // The parameterless void method group converts directly to Action, which is passed
                // on as the navigation data.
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

        /// <summary>
        /// Performs the add to payments.
        /// </summary>
        private async void PerformAddToPayments()
        {
            if (wasPressedAddToPayments)
            {
                return;
            }

            wasPressedAddToPayments = true;

            // Insert, then reload the cart, then SetData, so newly added templates show as checked
            // and disabled and the badge count updates.
            try
            {
                // When nothing was added, InsertMyPayments still returns normally, so the cart
                // reload and SetData below still run.
                await InsertMyPayments();
                await LoadMyPayments();
                SetData();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressedAddToPayments = false;
            }
        }

        /// <summary>
        /// async void is used so it fits Action&lt;bool, bool&gt; in MyTemplatesNavData. SetData
        /// always runs, even when neither flag is set.
        /// </summary>
        public async void LoadMyTemplatesRefresh(bool isTemplatesRefresh, bool isPaymentsRefresh)
        {
            // For example, (true, false) refetches templates only. The new template objects arrive
            // unchecked, so SetData is what marks the cart items again.
            if (isTemplatesRefresh)
            {
                await LoadUtilityTemplates();
            }
            if (isPaymentsRefresh)
            {
                await LoadMyPayments();
            }
            SetData();
        }

        /// <summary>
        /// Any error, including a failed cast, is logged and leaves MyPayments, CartCount and the
        /// badge as they were.
        /// </summary>
        public async Task LoadMyPayments()
        {
            try
            {
                // The direct cast throws InvalidCastException unless the repository returns an
                // actual List<MyPaymentsTable>; a null result casts to null.
                var myPayments = (List<MyPaymentsTable>)await MyPaymentsRepository.GetAllRecords();
                MyPayments = myPayments;
                // With a null result, MyPayments is now null but CartCount and IsCartCountVisible
                // keep their earlier values.
                if (myPayments != null)
                {
                    if (myPayments.Count > 0)
                    {
                        // When the cart is empty, CartCount keeps its old value and only the badge
                        // is hidden.
                        CartCount = myPayments.Count;
                        // For example, 3 cart rows give CartCount 3 with the badge shown.
                        IsCartCountVisible = true;
                    }
                    else
                    {
                        IsCartCountVisible = false;
                    }
                }

            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        /// <summary>
        /// Adds each checked, enabled template as a new cart row with a fresh Guid ID. Returns
        /// normally after showing a message when nothing was added, and rethrows on failure so the
        /// caller skips the reload.
        /// </summary>
        public async Task InsertMyPayments()
        {
            try
            {
                int count = 0;
                // Throws if MyTemplates is null, for example when the template load failed before
                // any list arrived.
                foreach (var it in MyTemplates)
                {
                    // A template already in the cart is checked but disabled by SetData, so this
                    // pair of checks keeps it from being inserted a second time.
                    if (it.IsChecked)
                    {
                        if (it.IsCardEnabled)
                        {

                            PaymentModeDetailsResultModel detailsResultModel = null;
                            if(PaymentModeDetails != null)
                            {
                                // FirstOrDefault takes the first detail with a matching id and
                                // ignores any later duplicates.
                                detailsResultModel = PaymentModeDetails
                               .Where(s => s.id == it.ModeDetailId)
                               .FirstOrDefault();

                            }

                            // Stays 0.0 when PaymentModeDetails is not loaded or has no entry
                            // matching ModeDetailId, so the cart row then carries a 0 to 0 range.
                            double minAmt = 0.0;
                            double maxAmt = 0.0;
                            if (detailsResultModel != null) { 
                                minAmt = detailsResultModel.minAmount;
                                maxAmt = detailsResultModel.maxAmount;
                            }
                            

                            // Each row gets a new Guid as ID, so duplicates are kept out only by
                            // the enabled check above, not by the key.
                            MyPaymentsTable paymentsTable = new MyPaymentsTable
                            {
                                ID = Guid.NewGuid().ToString(),
                                ITEM_ID = it.ModeDetailId.ToString(),
                                PAYMENT_MODE_ID = it.ModeId.ToString(),
                                PAYMENT_CATEGORY_ID = it.CategoryId.ToString(),
                                TITLE = it.Title,
                                DESCRIPTION = it.Description,
                                AMOUNT = it.Amount,
                                DETAILS_VALUE = it.PhoneNumber,
                                ICON_SOURCE = it.IconSource,
                                MIN_VALUE = minAmt,
                                MAX_VALUE = maxAmt
                            };

                            // InsertRecord reports failure by returning false, which just leaves
                            // the row out of the count without throwing.
                            if (await MyPaymentsRepository.InsertRecord(paymentsTable))
                            {
                                count++;
                            }
                        }
                    }
                }
                // count only includes rows the repository reports as inserted, e.g. 3 checked and
                // 1 failed insert gives "2 payments added".
                if (count > 0)
                {
                    NotificationPopup notificationPopup = new NotificationPopup(200);
                    notificationPopup.Message = count.ToString() + " payments added to My Payments";
                    await PopupNavigation.Instance.PushAsync(notificationPopup);
                }
                else
                {
                    // This alert also appears when templates were checked but every insert
                    // returned false, not only when nothing was selected.
                    await DialogService.ShowAlertAsync("No template(s) selected", "Message", "Ok");
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// LoadUtilityTemplates gives this to each template as RefreshCallBack; it only raises the
        /// IsEnabledDeleteAll notification.
        /// </summary>
        private void RefreshIsSelected()
        {
            try
            {
                OnPropertyChanged("IsEnabledDeleteAll");
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }

        private async Task NavigateToHome()
        {
            await NavigationService.NavigateToHomePage();
        }

        /// <summary>
        /// True shows the template list and hides the empty view; false does the reverse.
        /// </summary>
        private void ToggleContentVisibility(bool setContentVisible)
        {
            IsMyPaymentsContentVisible = setContentVisible;

            IsMyPaymentsEmptyViewVisible = !setContentVisible;
        }

        public async Task LoadUtilityDetails()
        {
            try
            {
                // Every path hides this loader: the success status, the non-success status and the
                // catch.
                DialogService.ShowLoading(Utills.Constants.DIALOG_SERVICE_LOADING, Acr.UserDialogs.MaskType.Clear);
                UtilityInitialDataRequestModel request = new UtilityInitialDataRequestModel();
                request.type = Utills.Constants.UTILITY_INITIAL_DATA_TYPE;
                request.clientId = Utills.Constants.CLIENT_ID;
                request.deviceId = Utills.Constants.DEVICE_ID;
                request.deviceType = Utills.Constants.DEVICE_TYPE;
                string re = JsonConvert.SerializeObject(request);
                // The request carries only the fixed type, client, device id and device type
                // constants, so the same reference data comes back on each call.
                var result = await ApiManager.GetInitialUtilityData(request);
                // A non-success HTTP status only hides the loader, with no message, and leaves the
                // previous lists in place.
                if (result.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    // A null deserialized response throws at isSuccess, and the catch below
                    // handles it like any other error.
                    UtilityInitialDataResponseModel response = await ApiResponseDeserializer.GetResponseDeserialized<UtilityInitialDataResponseModel>(result);

                    // When isSuccess is false, the server's error message is shown and the method
                    // returns with all three lists unchanged.
                    if (response.isSuccess)
                    {
                        if (response.result != null)
                        {
                            if (response.result.paymentCategories != null)
                            {
                                // Each list is replaced only when the server sends it; a missing
                                // list keeps the earlier value.
                                UtilityPayments = new ObservableCollection<ReferenceDataResult>(response.result.paymentCategories);
                            }
                            if (response.result.paymentModes != null)
                            {
                                PaymentModes = new ObservableCollection<PaymentModesResultModel>(response.result.paymentModes);
                            }
                            if (response.result.paymentModeDetails != null)
                            {
                                // These are the details InsertMyPayments reads for each cart row's
                                // minimum and maximum amount.
                                PaymentModeDetails = new ObservableCollection<PaymentModeDetailsResultModel>(response.result.paymentModeDetails);
                            }

                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync(response?.error?.Message, "Message", "OK");
                        return;
                    }

                }
                else
                {
                    DialogService.HideLoading();
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        public async Task LoadUtilityTemplates()
        {
            try
            {
                DialogService.ShowLoading(Utills.Constants.DIALOG_SERVICE_LOADING, Acr.UserDialogs.MaskType.Clear);
                UtilityTemplatesRequestModel request = new UtilityTemplatesRequestModel();
                UtilityTemplatesRequestAttributes atr = new UtilityTemplatesRequestAttributes();
                // The list action is sent with no attributes, so the server decides which
                // templates to return.
                request.action = Utills.Constants.TEMPLATES_LIST;
                request.clientId = Utills.Constants.CLIENT_ID;
                request.deviceId = Utills.Constants.DEVICE_ID;
                request.deviceType = Utills.Constants.DEVICE_TYPE;
                string re = JsonConvert.SerializeObject(request);
                var result = await ApiManager.UtilityTemplates(request);
                if (result.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    UtilityGetAllTemplatesResponseModel response = await ApiResponseDeserializer.GetResponseDeserialized<UtilityGetAllTemplatesResponseModel>(result);
                    if (response.isSuccess)
                    {
                        ObservableCollection<MyTemplateModel> temps = new ObservableCollection<MyTemplateModel>();
                        // A successful but empty response shows the empty view and keeps the old
                        // MyTemplates, so SetData still works on the previous list.
                        if (response.result != null && response.result.Count > 0)
                        {
                            foreach (UtilityTemplatesResultResponseMode item in response.result)
                            {
                                // IsChecked starts at its default, and IsCardEnabled comes from
                                // isActive. The next SetData resets every template not in the cart
                                // to enabled, so a template that arrived inactive becomes
                                // selectable after that call.
                                temps.Add(new MyTemplateModel
                                {
                                    IconSource = item.imageURL,
                                    Description = item.utilityPaymentModeName,
                                    Title = item.nickName,
                                    PhoneNumber = item.referenceNumber,
                                    IsCardEnabled = item.isActive,
                                    RefreshCallBack = RefreshIsSelected,
                                    Amount = item.amount,
                                    ModeDetailId = item.utilityPaymentModeDetailID,
                                    CategoryId = item.utilityPaymentCategoryID,
                                    ModeId = item.utilityPaymentModeID,
                                    TemplateId = item.templateId
                                });
                            }
                            // The edit page keeps the collection it received in
                            // MyTemplatesNavData, so after this swap it still holds the earlier
                            // list while this view model binds the new one.
                            MyTemplates = temps;
                            ToggleContentVisibility(true);
                        }
                        else
                        {
                            ToggleContentVisibility(false);
                        }

                    }
                    else
                    {
                        // Shows the localized no_templates text and switches to the empty view,
                        // but MyTemplates keeps its previous contents.
                        await DialogService.ShowAlertAsync(NorteZa.Services.Multilingual.Multilingual.FromResources("no_templates"), "Message", "OK");
                        ToggleContentVisibility(false);
                        return;
                    }

                }
                else
                {
                    DialogService.HideLoading();
                    ToggleContentVisibility(false);
                }
            }
            catch (Exception ex)
            {
                ToggleContentVisibility(false);
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// isActive is copied into every attribute; delete passes false, so the save action marks
        /// the templates inactive. Returns null, never an empty list, when nothing qualifies.
        /// </summary>
        private List<UtilityTemplatesRequestAttributes> GetSelectedMyTemplatesRequestModels(bool isActive)
        {
            // MyTemplates is enumerated directly, so a null list throws NullReferenceException
            // here, which the catch in PerformDeleteSelected absorbs.
            List<UtilityTemplatesRequestAttributes> reqAttr = new List<UtilityTemplatesRequestAttributes>();
            foreach (MyTemplateModel it in MyTemplates)
            {
                if (it.IsChecked)
                {
                    if (it.IsCardEnabled)
                    {
                        // Only these five fields are sent; the amount and the mode and category
                        // ids stay on the template.
                        reqAttr.Add(new UtilityTemplatesRequestAttributes
                        {
                            isActive = isActive,
                            nickName = it.Title,
                            referenceNumber = it.PhoneNumber,
                            utilityPaymentModeDetailId = it.ModeDetailId,
                            templateId = it.TemplateId
                        });
                    }
                }
            }
            if (reqAttr != null)
            {
                if (reqAttr.Count > 0)
                {
                    return reqAttr;
                }
            }
            return null;
        }

        /// <summary>
        /// Sends the given attributes to the server, then on success refetches the templates and
        /// marks cart items again; every failure path hides the loader.
        /// </summary>
        private async Task DeleteUtilityTemplates(List<UtilityTemplatesRequestAttributes> reqAttr)
        {
            try
            {
                DialogService.ShowLoading(Utills.Constants.DIALOG_SERVICE_LOADING, Acr.UserDialogs.MaskType.Clear);
                UtilityTemplatesRequestModel request = new UtilityTemplatesRequestModel();
                // Deletion is sent as a TEMPLATES_SAVE action whose attributes carry isActive
                // false.
                request.action = Utills.Constants.TEMPLATES_SAVE;
                request.clientId = Utills.Constants.CLIENT_ID;
                request.deviceId = Utills.Constants.DEVICE_ID;
                request.deviceType = Utills.Constants.DEVICE_TYPE;
                // Each attribute here carries isActive false, because PerformDeleteSelected builds
                // the list with GetSelectedMyTemplatesRequestModels(false).
                request.attributes = reqAttr;
                string re = JsonConvert.SerializeObject(request);
                var result = await ApiManager.UtilityTemplates(request);
                if (result.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    // Assumes a CommonResponseModel whose result is a string; a null model throws
                    // at isSuccess and is handled by the catch.
                    CommonResponseModel model = await ApiResponseDeserializer.GetResponseDeserialized<CommonResponseModel>(result);
                    if (model.isSuccess)
                    {
                        // The success message and template reload happen only when result is
                        // non-empty; success with an empty result shows nothing and does not
                        // refresh the list.
                        if (!string.IsNullOrEmpty(model.result))
                        {
                            await DialogService.ShowAlertAsync("Templates succuesfully deleted", "Message", "OK");
                            // The reload replaces MyTemplates with fresh unchecked objects, so the
                            // selection from before the delete is dropped, and SetData then marks
                            // cart items again.
                            await LoadUtilityTemplates();
                            SetData();
                        }

                    }
                    else
                    {
                        // A server-reported failure shows this fixed message, not the error text
                        // from the response.
                        await DialogService.ShowAlertAsync("Couldn't delete the templates, please try again later", "Message", "OK");
                        return;
                    }

                }
                else
                {
                    DialogService.HideLoading();
                    await DialogService.ShowAlertAsync("Couldn't delete the templates, please try again later", "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex);
            }
        }

        /// <summary>
        /// The back and home handlers await navigation directly, with no re-entry flag and no
        /// exception handling of their own.
        /// </summary>
        private async void PerformNavigateBack()
        {
            await NavigationService.PopAsync(true);
        }

        private async void PerformNavigateHome()
        {
            await NavigateToHome();
        }
    }
    /// <summary>
    /// Carries the shared template collection and the refresh callback (templates, payments) to the
    /// edit page.
    /// </summary>
    public class MyTemplatesNavData
    {
        /// <summary>
        /// This is the same collection instance the view model held when it created this object, so
        /// changes to its templates are seen on both pages until LoadUtilityTemplates replaces the
        /// view model's collection.
        /// </summary>
        public ObservableCollection<MyTemplateModel> MyTemplates;
        /// <summary>
        /// The first argument asks for a template reload and the second for a cart reload, matching
        /// LoadMyTemplatesRefresh's parameters.
        /// </summary>
        public Action<bool, bool> RefreshCallback;

        public MyTemplatesNavData(ObservableCollection<MyTemplateModel> myTemplates, Action<bool, bool> action)
        {
            MyTemplates = myTemplates;
            RefreshCallback = action;
        }
    }
}
