/*
 * Puts up a gradient-masked loading overlay while the page is built and takes it down once a web
 * navigation reports it has finished.
 */
using Acr.UserDialogs;
using NorteZa.Services.DialogServices;
using NorteZa.Utills;
using NorteZa.Utills.DependencyInjection;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.MenuWebPage.View
{
    public partial class ConditionWebPage : ContentPage
    {
        protected readonly IDialogService DialogService;

        public ConditionWebPage()
        {
            InitializeComponent();
            this.DialogService = Locator.Instance.Resolve<IDialogService>();


            // Needs the service resolved on the line above, and shows the overlay before any
            // content loads.
            DialogService.ShowLoading(Constants.DIALOG_SERVICE_LOADING, MaskType.Gradient);

        
        }
        protected void OnNavigating(object sender, WebNavigatingEventArgs e)
        {
        }

        protected void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            // Takes down the overlay the constructor put up.
            DialogService.HideLoading();
        }
    }
}
