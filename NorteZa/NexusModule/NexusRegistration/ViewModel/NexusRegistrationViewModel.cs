/*
 * Registration runs in two steps that meet through a callback. RegisterCommand checks
 * IsTermsAccepted and then opens the membership confirmation popup, handing it RegisterConfirmed
 * inside a NexusRegisterNavigationModel. The popup later calls RegisterConfirmed with the
 * customer's answer. RegisterConfirmed builds the request from FullName, MobileNo and the client
 * and device constants, posts it through ApiManager and reads the reply as a CommonResponseModel.
 * On success it sets Settings.RegisteredWithNexus, adds the loyalty product's fee to the cart and
 * returns to the home page. The wasPressed flag is shared across calls and keeps a second request
 * from starting while one is in flight.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.NexusModule.NexusRegistration.Model;
using NorteZa.PartialViews.Popups.NexusPopups.NexusRegistrationPopup;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Services.ProfileAndNexusService;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.NexusModule.NexusRegistration.ViewModel
{
    /// <summary>
    /// Registers the signed-in customer with the loyalty programme once the terms are accepted
    /// and the membership popup is confirmed; the membership fee then goes into the cart.
    /// </summary>
    public class NexusRegistrationViewModel : BaseViewModel
    {
        /// <summary>
        /// Reads the body of the registration response into a CommonResponseModel.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Supplies the loyalty product and puts its registration fee into the cart after a
        /// successful registration.
        /// </summary>
        private readonly IProfileAndNexusService ProfileAndNexusService;
        /// <summary>
        /// True while a registration request is running, so a second confirmation that arrives
        /// meanwhile is ignored; the finally block clears it on every path, including errors.
        /// </summary>
        private bool wasPressed;

        /// <summary>
        /// Copied from Settings when the view model is built; changes made to Settings later are
        /// not picked up unless these properties are set again.
        /// </summary>
        public string FullName { get; set; } = Settings.UsersFullName;
        public string MobileNo { get; set; } = Settings.PhoneNumber;

        /// <summary>
        /// Only ExecuteRegister reads this value; the popup is not opened while it is false.
        /// </summary>
        private bool _isTermsAccepted;
        public bool IsTermsAccepted
        {
            get { return _isTermsAccepted; }
            set
            {
                _isTermsAccepted = value;
                OnPropertyChanged(nameof(IsTermsAccepted));
            }
        }

        public ICommand ICommandNavigateBack { get; set; }
        public ICommand TermsCommand { get; set; }
        public ICommand RegisterCommand { get; set; }

        public NexusRegistrationViewModel(IApiResponseDeserializer apiResponseDeserializer, IProfileAndNexusService profileAndNexusService)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
            ProfileAndNexusService = profileAndNexusService;
            ICommandNavigateBack = new Command(async () => await NavigationService.PopAsync(true));
            TermsCommand = new Command(async () => await NavigationService.NavigateToAsync<NexusRegistrationTermsAndConditionsViewModel>());
            // Only checks the terms and opens the popup; the network call happens later, in
            // RegisterConfirmed.
            RegisterCommand = new Command(async () => await ExecuteRegister());
        }

        private async Task ExecuteRegister()
        {
            if (!IsTermsAccepted)
            {
                await DialogService.ShowAlertAsync("Please accept the terms and conditions.", Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                return;
            }
            // RegisterConfirmed is passed as a delegate, so the popup's answer comes back into
            // this instance and the request is sent from here.
            await NavigationService.NavigateToPopupAsync<NexusRegistrationMembershipConfirmationViewModel>(new NexusRegisterNavigationModel(RegisterConfirmed));
        }

        /// <summary>
        /// Called by the membership popup; true sends the registration request.
        /// </summary>
        public async Task RegisterConfirmed(bool confirmed)
        {
            // A refusal, or a repeat while a request is still running, returns without showing the
            // loading mask.
            if (!confirmed || wasPressed)
                return;
            wasPressed = true;
            try
            {
                DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, Constants.DEFAULT_MASK_TYPE);
                var request = new NexusRegistrationRequestModel
                {
                    fullName = FullName,
                    mobileNo = MobileNo,
                    clientId = Constants.CLIENT_ID,
                    deviceId = Constants.DEVICE_ID,
                    deviceType = Constants.DEVICE_TYPE
                };
                var response = await ApiManager.NexusRegistration(request);
                // The mask is hidden before any alert, so no alert appears underneath it.
                DialogService.HideLoading();
                // A null response counts as a failure and falls through to the generic alert
                // below.
                if (response?.IsSuccessStatusCode == true)
                {
                    var result = await ApiResponseDeserializer.GetResponseDeserialized<CommonResponseModel>(response);
                    // The HTTP call succeeded but the body can still report a failure; if the body
                    // cannot be read, result is null and the alert text is null.
                    if (result?.isSuccess == true)
                    {
                        // The flag is set before the cart and navigation steps, so it stays true
                        // even if one of those steps throws into the catch below.
                        Settings.RegisteredWithNexus = true;
                        // The loyalty product is fetched first and then passed in as the item
                        // whose fee is added.
                        await ProfileAndNexusService.AddNexusRegistrationFeeToCart(await ProfileAndNexusService.GetNexusProductAsync());
                        await DialogService.ShowAlertAsync(result.result, "Nexus", Constants.DEFAULT_ALERT_OKBUTTON);
                        await NavigationService.NavigateToHomePage();
                        // The finally block still runs after this return and clears wasPressed.
                        return;
                    }
                    await DialogService.ShowAlertAsync(result?.Error?.Message, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    return;
                }
                // Reached for a null response or a non-success HTTP status.
                await DialogService.ShowAlertAsync(Constants.ADDPAYMENT_VALIDATION_MESSAGE, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
            }
            catch (Exception ex)
            {
                // Hides the mask in case the exception was thrown while it was still showing.
                DialogService.HideLoading();
                TrackError(ex);
            }
            finally
            {
                wasPressed = false;
            }
        }
    }
}
