/*
 * Takes a RetryNavigationData in Initialize. Retry first pops this page and then invokes the
 * data's callback with the stores it carried, so the reload runs on the page that is shown again.
 * Home leaves the checker. A pressed flag drops repeat taps while a retry is still awaiting.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.Helpers.DIBaseViewModel;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    /// <summary>
    /// Shown when an availability check failed: retry closes this page and hands the stores back
    /// to the availability page's callback; home leaves the checker.
    /// </summary>
    public class AvailabilityCheckerRetryViewModel : BaseViewModel
    {
        /// <summary>
        /// Null when the navigation data has another type; retry then only pops the page.
        /// </summary>
        private RetryNavigationData retryData;
        /// <summary>
        /// Set for the length of one retry; a second tap during the pop returns at once. It is
        /// cleared in finally, even after an exception.
        /// </summary>
        private bool wasPressed;

        public ICommand RetryCommand { get; set; }
        public ICommand BackToHomeCommand { get; set; }

        public AvailabilityCheckerRetryViewModel()
        {
            RetryCommand = new Command(async () => await ExecuteRetry());
            BackToHomeCommand = new Command(async () => await NavigationService.NavigateToHomePage());
        }

        public override Task Initialize(object navigationData)
        {
            retryData = navigationData as RetryNavigationData;
            return base.Initialize(navigationData);
        }

        private async Task ExecuteRetry()
        {
            if (wasPressed)
                return;
            wasPressed = true;
            try
            {
                // The pop is awaited before the callback so the reload starts only after the
                // previous page is back on top.
                await NavigationService.PopAsync(true);
                // A missing data object or callback means the page closes and nothing reloads.
                retryData?.SuccessCallback?.Invoke(retryData.selectedOutletModels);
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                wasPressed = false;
            }
        }
    }
}
