/*
 * Copies the address from a TandCNavData argument into Html for the page to bind. Any other
 * argument leaves Html null while Title keeps its default. The loading indicator is hidden in the
 * finally block, so it closes however Initialize ends.
 */
using System;
using System.Threading.Tasks;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.DonationCardPage.Model;

namespace NorteZa.HomeModule.MenuWebPage.ViewModel
{
    /// <summary>
    /// Shows a terms-and-conditions page; the navigation parameter (TandCNavData) carries its
    /// address.
    /// </summary>
    public class ConditionWebPageViewModel : BaseViewModel
    {
        private string _html;
        private string _title = "Terms and Conditions";

        public string Html
        {
            get { return _html; }
            set
            {
                _html = value;
                OnPropertyChanged(nameof(Html));
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public override Task Initialize(object navigationData)
        {
            try
            {
                if (navigationData is TandCNavData data)
                {
                    // Html holds an address here, not markup.
                    Html = data.url;
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
            }
            return Task.CompletedTask;
        }
    }
}
