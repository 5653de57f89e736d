/*
 * Shows a phone number for confirmation and passes the view model's ReturnValue to whoever awaits
 * PopupClosedTask once the popup disappears.
 */
using NorteZa.Resx;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Popups.SignInPopups {

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PhoneNumberConfirmationPopup: PopupPage {
        private TaskCompletionSource<object> _taskCompletionSource;
        /// <summary>
        /// Null until OnAppearing runs, and each appearance replaces the source, so read it only
        /// after the popup is shown.
        /// </summary>
        public Task<object> PopupClosedTask => _taskCompletionSource.Task;
        public string UserPhoneNumber { get; set; }

        public PhoneNumberConfirmationPopup() {
            this.InitializeComponent();
            BindingContext = new PhoneNumberConfirmationPopupViewModel();
        }

        /// <summary>
        /// UserPhoneNumber must be set before this runs, or the view model receives null.
        /// </summary>
        protected override void OnAppearing() {
            base.OnAppearing();
            _taskCompletionSource = new TaskCompletionSource<object>();
            ((PhoneNumberConfirmationPopupViewModel)BindingContext).PhoneNumber = UserPhoneNumber;
        }

        protected override void OnDisappearing() {
            base.OnDisappearing();
            // Completes the awaited task with the user's answer.
            _taskCompletionSource.SetResult(((PhoneNumberConfirmationPopupViewModel)BindingContext).ReturnValue);
        }
    }
}
