/*
 * Pairs a saved cart with a collection of order-type reference rows so both travel together as one
 * object.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using System.Collections.ObjectModel;

namespace NorteZa.ShopingCart.Model
{
    public class NavigationSaveCart
    {
        public SaveCartModel cartModel { get; set; }
        public ObservableCollection<ReferenceDataResult> orderTypeModel { get; set; }
    }
}
