/*
 * Backs a popup that shows the redemption terms with yes and no answers and links to the terms and
 * privacy pages. Yes and No both close the top popup, and only Yes then runs the callback given to
 * the constructor. The terms link closes the popup before opening the conditions page, while the
 * privacy link opens its page first and closes the popup afterwards.
 */
using System;
using System.Windows.Input;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.DonationCardPage.Model;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.HomeModule.MenuWebPage.ViewModel;

namespace NorteZa.PartialViews.Popups.NexusPopups.NexusRedemption
{
    public class NexusRedemptionInfoViewModel : BaseViewModel
    {
        #region Privates
        /// <summary>
        /// Set once by the constructor; if it is null, Yes only closes the popup.
        /// </summary>
        private Action SuccessCallback;
        #endregion

        #region Getters Setters
        public ICommand ICommandRepeatYes { get; set; }
        public ICommand ICommandRepeatNo { get; set; }
        public ICommand ICommand_Terms_of_ServicesTapped { get; set; }
        public ICommand ICommand_PrivacyPolicyTapped { get; set; }
        public string Title { get; set; } = "Nexus Redemption";

        public string Description { get; set; } = "Terms & Conditions";
        #endregion
        #region Constructors
        public NexusRedemptionInfoViewModel(Action successCalback)
        {
            ICommandRepeatYes = new Command(PerformYesCommand);
            ICommandRepeatNo = new Command(PerformNoCommand);
            ICommand_Terms_of_ServicesTapped = new Command(async () => await TermsandCondition());
            ICommand_PrivacyPolicyTapped = new Command(async () => await PrivacyPolicy());
            SuccessCallback = successCalback;
        }
        #endregion
        #region Private Helpers
        private async void PerformNoCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
        }

        private async void PerformYesCommand(object obj)
        {
            await PopupNavigation.Instance.PopAsync(true);
            // Runs only after the popup has been removed, so anything the callback shows is not
            // hidden behind it.
            SuccessCallback?.Invoke();

        }
        #endregion
        // TERMS AND CONDITIONs
        private async System.Threading.Tasks.Task TermsandCondition()
        {
            TandCNavData tandCondition = new TandCNavData();
            // The configured terms address with "/nexus" added, passed to the conditions page as
            // its navigation data.
            tandCondition.url = Settings.TermsAndConditionsWebViewUrl + "/nexus";
            await PopupNavigation.Instance.PopAsync(true);

            await NavigationService.NavigateToAsync<ConditionWebPageViewModel>(tandCondition);
        }

        //PRIVACY POLICY
        private async System.Threading.Tasks.Task PrivacyPolicy()
        {
            // Navigates before popping, the reverse of the terms handler's order.
            await NavigationService.NavigateToAsync<MenuWebPageViewModel>(WebviewType.PrivacyPolicyWebViewUrl);
            await PopupNavigation.Instance.PopAsync(true);
        }
    }
}
