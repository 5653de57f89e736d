/*
 * Shows the deals catalogue. A command on the first view model navigates to the second view model.
 * That view model's Initialize copies the configured catalogue download URL into Html. Html raises
 * a property-changed notification on each set so that bound views refresh.
 */
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.HomeModule.CataloguesAndDealsPage.ViewModel
{
    public class CataloguesAndDealsPageViewModel : BaseViewModel
    {
        public ICommand CommandDisplayCatalogueClicked { get; set; }

        public CataloguesAndDealsPageViewModel()
        {
            CommandDisplayCatalogueClicked = new Command(async (obj) =>
            {
                await ViewPDFviaURL();
            });
        }

        private async System.Threading.Tasks.Task ViewPDFviaURL()
        {
            await NavigationService.NavigateToAsync<CataloguesAndDealsWebViewPageViewModel>();
        }
    }

    public class CataloguesAndDealsWebViewPageViewModel : BaseViewModel
    {
        private string _html;
        public string Html
        {
            get
            {
                return _html;
            }
            set
            {
                _html = value;
                OnPropertyChanged(nameof(Html));
            }
        }

        public CataloguesAndDealsWebViewPageViewModel()
        { }

        private async System.Threading.Tasks.Task TryExecute(Func<System.Threading.Tasks.Task> action)
        {
            // Any exception from the action is passed to TrackError and not rethrown, so
            // Initialize completes normally even when the assignment fails.
            try { await action(); } catch (Exception ex) { TrackError(ex); }
        }

        public async override System.Threading.Tasks.Task Initialize(object navigationData)
        {
            await TryExecute(async () =>
            {
                // Html receives a URL string from Settings, unchanged, not generated markup.
                Html = Settings.dealsCatalogueDownloadUrl;
            });
        }
    }

}
