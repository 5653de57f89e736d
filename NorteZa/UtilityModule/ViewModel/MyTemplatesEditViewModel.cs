/*
 * Backs an edit page for utility payment templates passed in through MyTemplatesNavData. Each
 * template is copied into this view model's own collection, and a cart badge shows how many
 * payments are stored in the payments repository. Save turns every template into an active request
 * attribute and posts them through ApiManager.UtilityTemplates. When the response is successful
 * with a non-empty result, it alerts, pops the page and calls the caller's refresh callback with
 * true. Cancel pops and calls the callback with false. Both also pass isCartPaymentsUpdated, which
 * becomes true once the payments page has called back and the badge has been reloaded.
 */
using Acr.UserDialogs;
using NorteZa.HomeModule.HomePage.View;
using NorteZa.Services.DBServices.DataBaseTables;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.RepositoryServices.ViewModelRepositoryService;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.View;
using NorteZa.Utills;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    public class MyTemplatesEditViewModel : Helpers.DIBaseViewModel.BaseViewModel
    {
        #region Callback_Methods
        /// <summary>
        /// Taken from the navigation data. The first argument tells whether templates were saved;
        /// the second passes isCartPaymentsUpdated.
        /// </summary>
        private Action<bool, bool> MyTemplatesRefreshCallback;
        /// <summary>
        /// Set only by LoadMyPaymentsCallback, and never reset to false by this class.
        /// </summary>
        private bool isCartPaymentsUpdated = false;
        #endregion

        #region Fields
        private int _cartCount;
        private bool _isCartCountVisible;
        private ObservableCollection<MyTemplateModel> _mytemplates;
        #endregion

        #region ApiDeserializers_And_Respositories
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private readonly IViewModelRepositoryService<MyPaymentsRepositoryService> MyPaymentsRepository;
        #endregion

        #region Visibilities_And_Counters
        /// <summary>
        /// LoadMyPayments sets this only when at least one payment exists. When the count drops to
        /// zero the old number stays, but IsCartCountVisible hides it.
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
                OnPropertyChanged("CartCount");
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
                OnPropertyChanged("IsCartCountVisible");
            }
        }
        #endregion

        #region Public_Properties
        public string PageTitle { get; set; }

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
        /// <summary>
        /// Assigned only when Initialize receives templates. A fresh collection replaces the old
        /// one, so the setter raises a change.
        /// </summary>
        public ObservableCollection<MyTemplateModel> MyTemplates
        {
            get
            {
                return _mytemplates;
            }
            set
            {
                if (_mytemplates != value)
                {
                    _mytemplates = value;
                    OnPropertyChanged("MyTemplates");
                }
            }
        }
        #endregion

        #region ButtonClick_Flags
        private bool wasPressedPerformSave = false;
        private bool wasPressedMyPayments = false;


        #endregion

        #region Commands
        public ICommand SaveCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand MyPaymentsCommand { get; set; }
        public ICommand HomeCommandClicked { get; set; }
        #endregion

        #region Action_Methods
        public MyTemplatesEditViewModel(IApiResponseDeserializer apiResponseDeserializer, IViewModelRepositoryService<MyPaymentsRepositoryService> myPaymentsRepository)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            MyPaymentsRepository = myPaymentsRepository;
            SaveCommand = new Xamarin.Forms.Command(PerformSave);
            CancelCommand = new Xamarin.Forms.Command(PerformCancel);
            MyPaymentsCommand = new Xamarin.Forms.Command(PerformGoToMyPayments);
            HomeCommandClicked = new Xamarin.Forms.Command(PerformGoToHome);
        }

        /// <summary>
        /// Builds one request entry per template, all marked active. A null result means there are
        /// no templates, and the user sees "Nothing to be updated" instead of a network call.
        /// </summary>
        private async void PerformSave()
        {
            if (wasPressedPerformSave)
            {
                return;
            }
            wasPressedPerformSave = true;
            try
            {
                var reqModels = GetSelectedMyTemplatesRequestModels(true);
                if (reqModels != null)
                {
                    await UpdateUtilityTemplates(reqModels);
                }
                else
                {
                    await DialogService.ShowAlertAsync("Nothing to be updated", "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
            finally
            {
                wasPressedPerformSave = false;
            }
        }
        #endregion

        #region DataFlow
        /// <summary>
        /// Copies each incoming template into a new MyTemplateModel with IsCardEnabled forced to
        /// true, so edits here do not touch the caller's objects. A non-null value of another type
        /// fails the cast; the failure is tracked and the badge is not loaded.
        /// </summary>
        public override async Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData != null)
                {
                    var navData = (MyTemplatesNavData)navigationData;
                    if (navData.MyTemplates != null && navData.MyTemplates.Count > 0)
                    {
                        var tempList = new ObservableCollection<MyTemplateModel>();
                        foreach (var mytemplate in navData.MyTemplates)
                        {
                            tempList.Add(new MyTemplateModel()
                            {
                                Title = mytemplate.Title,
                                Amount = mytemplate.Amount,
                                CategoryId = mytemplate.CategoryId,
                                Description = mytemplate.Description,
                                IconSource = mytemplate.IconSource,
                                IsCardEnabled = true,
                                ModeDetailId = mytemplate.ModeDetailId,
                                IsChecked = mytemplate.IsChecked,
                                ModeId = mytemplate.ModeId,
                                PhoneNumber = mytemplate.PhoneNumber,
                                RefreshCallBack = mytemplate.RefreshCallBack,
                                TemplateId = mytemplate.TemplateId
                            });
                        }
                        MyTemplates = tempList;
                    }
                    MyTemplatesRefreshCallback = navData.RefreshCallback;
                }
                await LoadMyPayments();
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }

        }
        #endregion

        #region Data

        /// <summary>
        /// Counts the stored payments for the badge. A null result leaves both the count and its
        /// visibility unchanged.
        /// </summary>
        public async Task LoadMyPayments()
        {
            try
            {
                var myPayments = (List<MyPaymentsTable>)await MyPaymentsRepository.GetAllRecords();
                if (myPayments != null)
                {
                    if (myPayments.Count > 0)
                    {
                        CartCount = myPayments.Count;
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
                TrackError(ex, null);
            }
        }
        /// <summary>
        /// Passed to MyPaymentsViewModel as its back callback. It reloads the badge and then
        /// records that the cart may have changed.
        /// </summary>
        private async void LoadMyPaymentsCallback()
        {
            try
            {
                await LoadMyPayments();
                isCartPaymentsUpdated = true;
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
        }

        private async Task NavigateToHome()
        {
            await NavigationService.NavigateToHomePage();
        }

        /// <summary>
        /// Wraps the attributes in a request with fixed action, client and device constants. The
        /// loading dialog is hidden on each path before any alert appears. When isSuccess is true
        /// but result is empty, nothing is shown and the page stays open. The callback runs only
        /// after PopAsync has finished.
        /// </summary>
        private async Task UpdateUtilityTemplates(List<UtilityTemplatesRequestAttributes> reqAttr)
        {
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Clear);

                var utilityTemplatesModel = new UtilityTemplatesRequestModel();
                utilityTemplatesModel.action = Constants.TEMPLATES_SAVE;
                utilityTemplatesModel.clientId = Constants.CLIENT_ID;
                utilityTemplatesModel.deviceId = Constants.DEVICE_ID;
                utilityTemplatesModel.deviceType = Constants.DEVICE_TYPE;
                utilityTemplatesModel.attributes = reqAttr;

                var result = await ApiManager.UtilityTemplates(utilityTemplatesModel);
                if (result.IsSuccessStatusCode)
                {
                    DialogService.HideLoading();
                    var deserializedResponse = await ApiResponseDeserializer.GetResponseDeserialized<CommonResponseModel>(result);
                    if (deserializedResponse.isSuccess == true)
                    {
                        if (!string.IsNullOrEmpty(deserializedResponse.result))
                        {
                            await DialogService.ShowAlertAsync("Templates succuesfully updated", "Message", "OK");
                            await NavigationService.PopAsync(true);
                            MyTemplatesRefreshCallback?.Invoke(true, isCartPaymentsUpdated);
                        }
                    }
                    else
                    {
                        await DialogService.ShowAlertAsync("Couldn't update the templates, please try again later", "Message", "OK");
                    }
                }
                else
                {
                    DialogService.HideLoading();
                    await DialogService.ShowAlertAsync("Couldn't update the templates, please try again later", "Message", "OK");
                }
            }
            catch (Exception ex)
            {
                DialogService.HideLoading();
                TrackError(ex, null);
            }

        }

        /// <summary>
        /// Maps Title to nickName, PhoneNumber to referenceNumber, plus ModeDetailId and
        /// TemplateId, and applies the same isActive to every entry. It returns null rather than an
        /// empty list when there are no templates, which PerformSave relies on.
        /// </summary>
        private List<UtilityTemplatesRequestAttributes> GetSelectedMyTemplatesRequestModels(bool isActive)
        {
            var reqList = new List<UtilityTemplatesRequestAttributes>();
            foreach (var mytemplate in MyTemplates)
            {
                reqList.Add((new UtilityTemplatesRequestAttributes()
                {
                    isActive = isActive,
                    nickName = mytemplate.Title,
                    referenceNumber = mytemplate.PhoneNumber,
                    utilityPaymentModeDetailId = mytemplate.ModeDetailId,
                    templateId = mytemplate.TemplateId
                }));
            }
            if (reqList != null && reqList.Count > 0)
            {
                return reqList;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Hands LoadMyPaymentsCallback to the payments page as an Action. Its back command then
        /// refreshes this page's badge.
        /// </summary>
        private async void PerformGoToMyPayments()
        {
            if (wasPressedMyPayments)
            {
                return;
            }
            wasPressedMyPayments = true;
            try
            {
                var callbackAction = new Action(LoadMyPaymentsCallback);
                await NavigationService.NavigateToAsync<MyPaymentsViewModel>(callbackAction);
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
            finally
            {
                wasPressedMyPayments = false;
            }
        }

        /// <summary>
        /// Has no repeat-tap flag. It pops, then tells the caller that nothing was saved, along
        /// with whether the cart was reloaded.
        /// </summary>
        private async void PerformCancel()
        {
            await NavigationService.PopAsync(true);
            MyTemplatesRefreshCallback?.Invoke(false, isCartPaymentsUpdated);
        }

        private async void PerformGoToHome()
        {
            await NavigateToHome();
        }
        #endregion
    }
}
