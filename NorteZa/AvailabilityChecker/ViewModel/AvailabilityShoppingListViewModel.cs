/*
 * Shows the shopping list held by the injected availability service and lets the user remove items
 * or move on to store selection. LoadShoppingList reads the service's ShoppingList into Categories
 * and recomputes IsEmptyCart. It runs once when the page is initialized and again after every
 * removal attempt. The continue command goes to the store selection page, and a flag ignores
 * repeated taps while that navigation is still running.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.Common;
using Xamarin.Forms;

namespace NorteZa.AvailabilityChecker.ViewModel
{
    public class AvailabilityShoppingListViewModel : BaseViewModel
    {
        private readonly IAvailabilityAPIService AvailabilityAPIService;

        /// <summary>
        /// True only while a store-selection navigation is in progress, so a second tap during that
        /// await returns at once.
        /// </summary>
        private bool wasPressedStoreSelection;

        ObservableCollection<AvailabilityProductResultModel> _categories;
        public ObservableCollection<AvailabilityProductResultModel> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value;
                OnPropertyChanged("Categories");
            }
        }

        private bool isEmptyCart;
        public bool IsEmptyCart
        {
            get { return isEmptyCart; }
            set
            {
                isEmptyCart = value;
                OnPropertyChanged(nameof(IsEmptyCart));
            }
        }
        public ICommand ContinueAvailabilityCheckingCommand { get; set; }
        public ICommand RemoveItemCommand { get; set; }
        public AvailabilityShoppingListViewModel(IAvailabilityAPIService availabilityAPIService)
        {
            this.AvailabilityAPIService = availabilityAPIService;
            ContinueAvailabilityCheckingCommand = new Command(async () => await NavigateToStoreSelectionAsync());
            RemoveItemCommand = new Command<AvailabilityProductResultModel>(item => RemoveSelectedItem(item));
        }

        public override Task Initialize(object navigationData)
        {
            LoadShoppingList();
            return base.Initialize(navigationData);
        }
        private void LoadShoppingList()
        {
            try
            {
                Categories = AvailabilityAPIService.ShoppingList;
                // A null list gives null > 0, which is false, so both a null list and a count of 0
                // set IsEmptyCart to true. A list of 3 sets it to false.
                IsEmptyCart = Categories?.Count > 0 ? false : true;
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
        private async Task NavigateToStoreSelectionAsync()
        {
            if (wasPressedStoreSelection)
                return;
            wasPressedStoreSelection = true;
            try
            {
                await NavigationService.NavigateToAsync<AvailabilityStoreSelectionViewModel>();


            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                // Reset in finally so that a failed navigation does not leave the button ignored
                // for good.
                wasPressedStoreSelection = false;
            }
        }
        private void RemoveSelectedItem(AvailabilityProductResultModel item)
        {
            try
            {
                if (item != null) {
                    if (AvailabilityAPIService.ShoppingList?.Count > 0)
                    {
                        // If the item is not in the list, nothing is removed and no error is
                        // raised.
                        AvailabilityAPIService.ShoppingList.Remove(item);
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                // Runs even when removal throws, so Categories and IsEmptyCart are always re-read
                // from the service afterwards.
                LoadShoppingList();
            }

        }

    }
}
