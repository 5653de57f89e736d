using System;
using System.Threading.Tasks;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.HomePage.ViewModel;
using NorteZa.PartialViews.Views.ProgressIndicatorPage.ViewModel;

namespace NorteZa.UserModule.Delivery.ViewModel
{
    /// <summary>
    /// Thank-you screen after the delivery or pickup choice is saved; it moves on to the home page
    /// (through the progress page) by itself after a pause, leaving nothing to go back to.
    /// </summary>
    public class ThankyouStratShopingViewModel : BaseViewModel
    {
        /// <summary>
        /// Pause before moving on, in milliseconds.
        /// </summary>
        public int DelayMilliseconds { get; set; } = 3000;

        public override Task Initialize(object navigationData)
        {
            // Not awaited, so the page is shown at once and the pause runs in the background.
            _ = MoveOnAsync();
            return Task.CompletedTask;
        }

        private async Task MoveOnAsync()
        {
            try
            {
                await Task.Delay(DelayMilliseconds);
                await NavigationService.NavigateToAsync<ProgressIndicatorPageViewModel>(typeof(HomaMaincategoryViewModel));
                await NavigationService.RemoveBackStackAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }
}
