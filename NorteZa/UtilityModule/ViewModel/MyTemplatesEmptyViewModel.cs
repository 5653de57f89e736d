/*
 * Backs the page shown when there are no payment templates. It holds a title and a background
 * color, and has handlers that open a learn-more popup or go to the home page. The popup handler
 * uses a flag to ignore repeat taps while the push is awaited, and any error is tracked.
 */
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UtilityModule.Model;
using NorteZa.UtilityModule.View;
using NorteZa.Utills;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace NorteZa.UtilityModule.ViewModel
{
    public class MyTemplatesEmptyViewModel : Helpers.DIBaseViewModel.BaseViewModel
    {
        #region ApiDeserializers
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        #endregion

        #region Commands
        public ICommand LearnMoreCommand { get; set; }
        public ICommand HomeCommandClicked { get; set; }
        #endregion

        #region Public_Properties
        public string PageTitle { get; set; }

        /// <summary>
        /// Starts as the same green used by the other utility view models. The setter raises a
        /// change only when the color differs.
        /// </summary>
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
        #endregion

        #region ButtonClick_Flags
        private bool wasPressedOpenLeanMore = false;
        #endregion

        #region Action_Methods
        /// <summary>
        /// Creates a MyTemplatesLearnMorePopup with this view model's NavigationService and pushes
        /// it, animated, onto the Rg.Plugins.Popup stack. The flag is cleared in finally, so a
        /// failed push does not block later taps.
        /// </summary>
        private async void PerformOpenLeanMore()
        {
            if (wasPressedOpenLeanMore)
            {
                return;
            }
            wasPressedOpenLeanMore = true;
            try
            {
                var templatesLeanMorePage = new MyTemplatesLearnMorePopup(NavigationService);
                await Rg.Plugins.Popup.Services.PopupNavigation.Instance.PushAsync(templatesLeanMorePage, true);
            }
            catch (Exception ex)
            {
                TrackError(ex, null);
            }
            finally
            {
                wasPressedOpenLeanMore = false;
            }
        }

        private async Task NavigateToHome()
        {
            await NavigationService.NavigateToHomePage();
        }

        /// <summary>
        /// An async void wrapper so NavigateToHome can be used as a parameterless command handler.
        /// </summary>
        private async void PerformGoToHome()
        {
            await NavigateToHome();
        }
        #endregion
    }
}
