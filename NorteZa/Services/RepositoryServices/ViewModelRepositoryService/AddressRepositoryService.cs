/*
 * Adapts the generic AddressTable repository to the object-typed view-model repository contract by
 * casting each argument to the shape its operation needs. Lookup and delete take a boxed int,
 * while insert and update take an AddressTable row.
 */
using NorteZa.Services.DBServices.DataBaseTables;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    public partial class AddressRepositoryService : IViewModelRepositoryService<AddressRepositoryService>
    {
        #region Private Variables

        private readonly IRepositoryService<AddressTable> AddressRepository;

        #endregion

        public AddressRepositoryService(IRepositoryService<AddressTable> _addressRepository)
        {
            AddressRepository = _addressRepository;
        }

        /// <summary>
        /// Recreates the tables only when the drop reported success; a false result leaves them as
        /// they are.
        /// </summary>
        public async Task<bool> DropTable()
        {
            var RowsAffected = await AddressRepository.DropTable();
            if (RowsAffected)
            {
                AddressRepository.CreateTables();
            }
            return RowsAffected;
        }

        public async Task<object> GetRecord(object obj)
        {
            // obj must be a boxed int, so a boxed long or a string makes this cast throw. This
            // lookup compares against ADDRESS_Default, while RemoveRecord compares against
            // ADDRESS_ID.
            var address = (int)obj;
            return await AddressRepository.Get(x => x.ADDRESS_Default.Equals(address));
        }

        public async Task<bool> InsertRecord(object obj)
        {
            var address = (AddressTable)obj;
            return await AddressRepository.Insert(address);
        }

        public async Task<bool> RemoveRecord(object obj)
        {
            var address = (int)obj;
            return await AddressRepository.Remove<AddressTable>(x => x.ADDRESS_ID.Equals(address));
        }

        public async Task<bool> UpdateRecord(object obj)
        {
            var address = (AddressTable)obj;
            return await AddressRepository.Update(address);
        }
    }
}
