/*
 * Settable properties for the shopping list, its count and the availability store list. Nothing in
 * the contract keeps ShoppingListCount in step with ShoppingList.
 */
using NorteZa.AvailabilityChecker.Model;
using NorteZa.Services.NetworkServices.APIResponseModel;
using System.Collections.ObjectModel;

namespace NorteZa.Services.Common
{
    public interface IAvailabilityAPIService
    {
        double ShoppingListCount { get; set; }
        ObservableCollection<AvailabilityProductResultModel> ShoppingList { get; set; }
        ObservableCollection<ReferenceDataResult> AvailabilityStoresList { get; set; }
    }
}
