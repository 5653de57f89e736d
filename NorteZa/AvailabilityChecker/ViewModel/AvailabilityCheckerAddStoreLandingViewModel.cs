/*
 * Keeps the checker's hand-picked stores on the availability service instead of in the view model,
 * so the list outlives this page. The add-new-store page adds to that shared collection, and
 * OnAppearing re-raises the bindings so the additions show when this page returns. Removing edits
 * the same collection in place. Checking availability maps each store to a SelectedOutletModel and
 * passes that list as navigation data to the availability page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.Common;
using NorteZa.Services.NetworkServices.APIResponseModel;
using NorteZa.Utills;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    /// <summary>
    /// The stores chosen by hand (held by the availability service): add another, remove one, or
    /// check the shopping list's availability in them.
    /// </summary>
    public class AvailabilityCheckerAddStoreLandingViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared state: every read and write of StoreList goes through this service, so other view
        /// models holding it see the same collection.
        /// </summary>
        private readonly IAvailabilityAPIService AvailabilityAPIService;

        public ObservableCollection<ReferenceDataResult> StoreList
        {
            // The list is not copied, so this page and the service always hand out the same
            // instance.
            get { return AvailabilityAPIService.AvailabilityStoresList; }
            set
            {
                AvailabilityAPIService.AvailabilityStoresList = value;
                OnPropertyChanged(nameof(StoreList));
                // IsStoresVisible is derived from the list, so replacing the list must re-raise it
                // as well.
                OnPropertyChanged(nameof(IsStoresVisible));
            }
        }

        public bool IsStoresVisible
        {
            // A null list and an empty list both give false.
            get { return StoreList?.Count > 0; }
            set { }
        }

        public ICommand ICommandAddNewStore { get; set; }
        public ICommand ICommandCheckAvailability { get; set; }
        public ICommand ICommandListRemoveButtonTapped { get; set; }

        public AvailabilityCheckerAddStoreLandingViewModel(IAvailabilityAPIService availabilityAPIService)
        {
            AvailabilityAPIService = availabilityAPIService;
            // Created here when missing because ExecuteRemoveStore calls Remove on the list
            // without a null check.
            if (AvailabilityAPIService.AvailabilityStoresList == null)
            {
                AvailabilityAPIService.AvailabilityStoresList = new ObservableCollection<ReferenceDataResult>();
            }
            ICommandAddNewStore = new Command(async () => await NavigationService.NavigateToAsync<AvailabilityCheckerAddNewStoreViewModel>());
            ICommandCheckAvailability = new Command(async () => await ExecuteCheckAvailability());
            ICommandListRemoveButtonTapped = new Command<ReferenceDataResult>(store => ExecuteRemoveStore(store));
        }

        public override Task OnAppearing()
        {
            // Another page may have changed the shared collection while this one was hidden, so
            // both bindings are told to re-read.
            OnPropertyChanged(nameof(StoreList));
            OnPropertyChanged(nameof(IsStoresVisible));
            return base.OnAppearing();
        }

        private void ExecuteRemoveStore(ReferenceDataResult store)
        {
            if (store != null)
            {
                // The collection notifies the list view itself, but IsStoresVisible does not watch
                // it, so that property is raised below even when store is null.
                StoreList.Remove(store);
            }
            OnPropertyChanged(nameof(IsStoresVisible));
        }

        /// <summary>
        /// Opens the availability page with the chosen stores; with none chosen it only alerts.
        /// </summary>
        private async Task ExecuteCheckAvailability()
        {
            try
            {
                // The negation is true both for a null list and for a count of zero.
                if (!(StoreList?.Count > 0))
                {
                    await DialogService.ShowAlertAsync(Constants.NO_STORES_FOUND, Constants.DEFAULT_ALERT_TITLE, Constants.DEFAULT_ALERT_OKBUTTON);
                    return;
                }
                // A store with id "A1" and name "North" becomes an outlet with OutletCode "A1" and
                // OutletName "North".
                List<SelectedOutletModel> stores = StoreList
                    .Select(o => new SelectedOutletModel { OutletCode = o.id, OutletName = o.name })
                    .ToList();
                await NavigationService.NavigateToAsync<AvailabilityCheckerViewModel>(stores);
            }
            catch (Exception ex)
            {
                // Failures are only tracked; the user gets no alert.
                TrackError(ex);
            }
        }
    }
}
