/*
 * Keeps search entries in SearchTable behind the object-typed view-model contract. Entries can be
 * inserted, listed or wiped all at once; this class offers no per-entry get, update or delete.
 */
using NorteZa.Services.DBServices.DataBaseTables;
using System;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    public partial class SearchRepositoryService : IViewModelRepositoryService<SearchRepositoryService>
    {
        #region Private Variables

        private readonly IRepositoryService<SearchTable> SearchRepository;

        #endregion

        public SearchRepositoryService(IRepositoryService<SearchTable> _searchRepository)
        {
            SearchRepository = _searchRepository;
        }

        public async Task<bool> DropTable()
        {
            // Drops and then recreates the table, so the caller ends up with an empty table when
            // the drop reports success.
            var RowsAffected = await SearchRepository.DropTable();
            if (RowsAffected)
            {
                SearchRepository.CreateTables();
            }
            return RowsAffected;
        }

        public async Task<object> GetCuztormizeList(string keyWord)
        {
            // Returns every entry whose ItemName is not the empty string.
            return await SearchRepository.GetList<SearchTable>(x => x.ItemName != string.Empty);
        }

        public async Task<bool> InsertRecord(object obj)
        {
            var searchTable = (SearchTable)obj;
            return await SearchRepository.Insert(searchTable);
        }

        public async Task<bool> RemoveRecord(object obj)
        {
            // Clears the entire table by name and returns true only when at least one row was
            // deleted.
            return await SearchRepository.ClearTable("SearchTable");
        }
    }
}
