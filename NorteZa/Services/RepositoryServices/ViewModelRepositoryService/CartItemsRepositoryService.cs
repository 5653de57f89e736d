/*
 * Stores cart lines as CartItemsTable rows and exposes them through the object-typed view-model
 * repository contract. InsertRecord works as an upsert: it uses GetRecord to choose between insert
 * and update by ITEM_ID. RemoveRecord takes a ShoppingCartModel from the UI side and maps its
 * ItemCode onto ITEM_ID. A null argument to RemoveRecord empties the whole table instead.
 */
using NorteZa.ShopingCart.Model;
using NorteZa.Services.DBServices.DataBaseTables;
using Xamarin.Forms;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    public class CartItemsRepositoryService : IViewModelRepositoryService<CartItemsRepositoryService>
    {
        #region Private Variables

        private readonly IRepositoryService<CartItemsTable> CartItemsRepository;

        #endregion

        public CartItemsRepositoryService(IRepositoryService<CartItemsTable> _CartItemsRepository)
        {
            CartItemsRepository = _CartItemsRepository;
        }

        public async Task<bool> DropTable()
        {
            var RowsAffected = await CartItemsRepository.DropTable();
            if (RowsAffected)
            {
                CartItemsRepository.CreateTables();
            }
            return RowsAffected;
        }

        public async Task<object> GetRecord(object obj)
        {
            // Requires a CartItemsTable. The match is on ITEM_ID alone, so a null return means no
            // row with that id is stored yet.
            var cartitem = (CartItemsTable)obj;
            return await CartItemsRepository.Get(x => x.ITEM_ID.Equals(cartitem.ITEM_ID));
        }

        public async Task<bool> InsertRecord(object obj)
        {
            var RtnValue = false;
            var record = await GetRecord(obj);
            // Example: adding an item whose ITEM_ID is already stored goes to Update, which
            // overwrites that row instead of adding a second one.
            if (record == null)
            {
                RtnValue = await CartItemsRepository.Insert((CartItemsTable)obj);
            }
            else
            {
                RtnValue = await CartItemsRepository.Update((CartItemsTable)obj);
            }
            return RtnValue;
        }

        public async Task<bool> RemoveRecord(object obj)
        {
            // Null is the signal to clear every cart row; any other value must be a
            // ShoppingCartModel.
            if (obj != null)
            {
                var cartitem = (ShoppingCartModel)obj;
                return await CartItemsRepository.Remove<CartItemsTable>(x => x.ITEM_ID.Equals(cartitem.ItemCode));
            }
            else
            {
                return await CartItemsRepository.ClearTable("CartItemsTable");
            }
        }

        public async Task<bool> UpdateRecord(object obj)
        {
            return await CartItemsRepository.Update((CartItemsTable)obj);
        }

        public async Task<object> GetAllRecords()
        {
            // Skips rows with an empty ITEM_ID or a quantity of 0 or less. A line whose quantity
            // has dropped to 0 is therefore left out of the list without being deleted.
            return await CartItemsRepository.GetList<CartItemsTable>(x => x.ITEM_ID != string.Empty && x.CART_ITEM_QTY > 0);
        }

        public async Task<object> GetCuztormizeList(string dealType)
        {
            // Narrows the GetAllRecords filter further: the row must also be flagged
            // promo-applicable, and its promo name must equal dealType exactly.
            return await CartItemsRepository.GetList<CartItemsTable>(x => x.ITEM_ID != string.Empty && x.CART_ITEM_QTY > 0 && x.CART_ITEM_PROMO_ISPROMO_APPLICABLE.Equals(true) && x.CART_ITEM_PROMO_NAME.Equals(dealType));
        }
    }
}
