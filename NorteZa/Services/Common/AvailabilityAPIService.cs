using NorteZa.AvailabilityChecker.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace NorteZa.Services.Common
{
    /// <summary>
    /// The availability checker's state shared by its pages for the app's lifetime (a single
    /// instance): the shopping list, its count and the stores chosen. App empties it on sign-out.
    /// ShoppingListCount follows the list: every change to ShoppingList (or a new list) sets it
    /// to the list's count; it may also be set directly.
    /// </summary>
    public class AvailabilityAPIService : IAvailabilityAPIService
    {
        ObservableCollection<AvailabilityProductResultModel> shoppingList;

        public AvailabilityAPIService()
        {
            ShoppingList = new ObservableCollection<AvailabilityProductResultModel>();
        }

        public double ShoppingListCount { get; set; }

        public ObservableCollection<AvailabilityProductResultModel> ShoppingList
        {
            get { return shoppingList; }
            set
            {
                if (shoppingList != null)
                {
                    shoppingList.CollectionChanged -= OnShoppingListChanged;
                }
                shoppingList = value;
                if (shoppingList != null)
                {
                    shoppingList.CollectionChanged += OnShoppingListChanged;
                }
                ShoppingListCount = shoppingList?.Count ?? 0;
            }
        }

        public ObservableCollection<ReferenceDataResult> AvailabilityStoresList { get; set; } = new ObservableCollection<ReferenceDataResult>();

        void OnShoppingListChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ShoppingListCount = shoppingList.Count;
        }
    }
}
