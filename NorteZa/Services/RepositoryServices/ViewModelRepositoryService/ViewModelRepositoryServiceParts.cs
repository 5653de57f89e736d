/*
 * Completes the partial repository services with lookups and updates that forward to each one's
 * repository and return results as object, so callers cast them back to the table type they
 * expect.
 */
using NorteZa.Services.DBServices.DataBaseTables;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    /// <summary>
    /// The members of IViewModelRepositoryService that the partial repositories lack: the whole
    /// table, or the record matching the caller's key.
    /// </summary>
    public partial class SearchRepositoryService
    {
        public async Task<object> GetRecord(object obj)
        {
            // The key must be the item code as a string, because any other type makes this cast
            // throw.
            var itemCode = (string)obj;
            return await SearchRepository.Get(x => x.ItemCode == itemCode);
        }

        public async Task<bool> UpdateRecord(object obj)
        {
            // The object must be a SearchTable row, and the result is whatever the repository's
            // Update reports.
            return await SearchRepository.Update((SearchTable)obj);
        }

        public async Task<object> GetAllRecords()
        {
            return await SearchRepository.Get();
        }
    }

    public partial class AddressRepositoryService
    {
        public async Task<object> GetAllRecords()
        {
            return await AddressRepository.Get();
        }

        /// <summary>
        /// The dealType argument is not passed on, so this returns what the repository's Get
        /// returns with no filter.
        /// </summary>
        public async Task<object> GetCuztormizeList(string dealType)
        {
            return await AddressRepository.Get();
        }
    }

    public partial class ProductCategoriesRepositoryService
    {
        public async Task<object> GetAllRecords()
        {
            return await ProductCategoriesRepository.Get();
        }

        public async Task<object> GetCuztormizeList(string dealType)
        {
            return await ProductCategoriesRepository.Get();
        }
    }

    public partial class MyPaymentsRepositoryService
    {
        public async Task<object> GetCuztormizeList(string dealType)
        {
            return await MyPaymentsRepository.Get();
        }
    }
}
