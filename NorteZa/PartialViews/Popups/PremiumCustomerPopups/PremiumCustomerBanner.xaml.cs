/*
 * Shows a banner popup whose close command dismisses the topmost popup and then reports true to
 * the callback passed to the page's constructor.
 */
using System;
using NorteZa.Helpers.DIBaseViewModel;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.PremiumCustomerPopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PremiumCustomerBanner : PopupPage
    {
        public PremiumCustomerBanner(Action<bool> _successCallback)
        {
            InitializeComponent();
            // The view model holds the callback, so the close button bound in XAML can reach it.
            BindingContext = new PremiumCustomerBannerViewModel(_successCallback);
        }
    }

    public class PremiumCustomerBannerViewModel : BaseViewModel
    {
        public System.Windows.Input.ICommand CloseCommand { get; set; }
        private Action<bool> SuccessCallback;

        public PremiumCustomerBannerViewModel(Action<bool> _successCallback)
        {
            CloseCommand = new Command(PerformYesCommand);
            SuccessCallback = _successCallback;
        }

        private async void PerformYesCommand(object obj)
        {
            await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PopAsync();
            // Called only after PopAsync finishes, and always with true, whatever way the banner
            // was closed by this command.
            SuccessCallback?.Invoke(true);
        }

    }
}
