/*
 * Wraps the ProductCategories repository behind the object-typed view-model contract, keyed on the
 * int PRDCAT_ID. Get and remove take a boxed int id, while insert and update take a
 * ProductCategories row. Unlike the cart and payment services, InsertRecord does no lookup first,
 * so inserting an existing category goes straight to the repository's insert.
 */
using NorteZa.Services.DBServices.DataBaseTables;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    public partial class ProductCategoriesRepositoryService : IViewModelRepositoryService<ProductCategoriesRepositoryService>
    {
        #region Private Variables

        private readonly IRepositoryService<ProductCategories> ProductCategoriesRepository;

        #endregion

        public ProductCategoriesRepositoryService(IRepositoryService<ProductCategories> _ProductCategoriesRepository)
        {
            ProductCategoriesRepository = _ProductCategoriesRepository;
        }

        /// <summary>
        /// After a successful drop the tables are created again, leaving an empty table rather than
        /// none.
        /// </summary>
        public async Task<bool> DropTable()
        {
            var RowsAffected = await ProductCategoriesRepository.DropTable();
            if (RowsAffected)
            {
                ProductCategoriesRepository.CreateTables();
            }
            return RowsAffected;
        }

        public async Task<object> GetRecord(object obj)
        {
            var productcategory = (int)obj;
            return await ProductCategoriesRepository.Get(x => x.PRDCAT_ID.Equals(productcategory));
        }

        public async Task<bool> InsertRecord(object obj)
        {
            var productcategory = (ProductCategories)obj;
            return await ProductCategoriesRepository.Insert(productcategory);
        }

        public async Task<bool> RemoveRecord(object obj)
        {
            // Deletes at most one row, the first with this PRDCAT_ID, and returns false when no
            // row matches.
            var productcategory = (int)obj;
            return await ProductCategoriesRepository.Remove<ProductCategories>(x => x.PRDCAT_ID.Equals(productcategory));
        }

        public async Task<bool> UpdateRecord(object obj)
        {
            var productcategory = (ProductCategories)obj;
            return await ProductCategoriesRepository.Update(productcategory);
        }
    }
}
