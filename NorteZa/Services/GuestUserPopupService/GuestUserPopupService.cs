using Microsoft.AppCenter.Crashes;
using NorteZa.PartialViews.Popups.GuestUserPopups;
using NorteZa.Services.NavigationServices;
using NorteZa.UserModule.SignIn.ViewModel;
using Rg.Plugins.Popup.Services;
using System;
using System.Threading.Tasks;

namespace NorteZa.Services.GuestUserPopupService
{
    /// <summary>
    /// What a guest sees on a feature that needs an account: the "Login to Continue" popup. Its
    /// yes opens the sign-in page; its no just closes it.
    /// </summary>
    public class GuestUserPopupService : IGuestUserPopupService
    {
        readonly INavigationService navigationService;

        public GuestUserPopupService(INavigationService navigationService)
        {
            this.navigationService = navigationService;
        }

        public Task GuestuserPopup()
        {
            return PopupNavigation.Instance.PushAsync(new GuestUserConfirmPopup(OpenSignIn), true);
        }

        /// <summary>
        /// The popup's callback is an Action, so a failure is tracked here rather than lost.
        /// </summary>
        async void OpenSignIn()
        {
            try
            {
                await navigationService.NavigateToAsync<SignInPhonenumViewModel>();
            }
            catch (Exception ex)
            {
                Crashes.TrackError(ex);
            }
        }
    }
}
