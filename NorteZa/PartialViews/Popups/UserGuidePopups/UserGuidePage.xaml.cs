/*
 * Shows a popup whose view model exposes the constructor's string as Html and a command that
 * closes the popup by popping the top page from the popup navigation stack.
 */
using System;
using System.Windows.Input;

using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.PartialViews.Popups.UserGuidePopups
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UserGuidePage : PopupPage
    {
        public UserGuidePage(string _url)
        {
            InitializeComponent();
            // The constructor argument is stored unchanged as Html; nothing is loaded or converted
            // here.
            BindingContext = new UserGuidPageViewModel(_url);
        }
    }

    public class UserGuidPageViewModel : BaseViewModel
    {
        private string _html;

        public string Html
        {
            get { return _html; }
            set
            {
                _html = value;
                // Notifying lets bindings refresh if Html is replaced after construction.
                OnPropertyChanged(nameof(Html));
            }
        }

        public ICommand CloseCommand { get; set; }

        public UserGuidPageViewModel(string _url)
        {
            Html = _url;

            CloseCommand = new Command(PerformYesCommand);
        }

        private async void PerformYesCommand(object obj)
        {
            // PopAsync removes the topmost popup, which is this page only if no other popup was
            // pushed above it.
            await PopupNavigation.Instance.PopAsync();
        }
    }
}
