/*
 * Wraps the MyPaymentsTable repository behind the object-typed view-model contract, keyed on the
 * string ID column. Insert acts as an upsert: GetRecord looks the payment up by ID, and the result
 * chooses between insert and update. Removal takes an ID string, or null to empty the whole table
 * by name.
 */
using NorteZa.Services.DBServices.DataBaseTables;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    public partial class MyPaymentsRepositoryService : IViewModelRepositoryService<MyPaymentsRepositoryService>
    {
        #region Private Variables

        private readonly IRepositoryService<MyPaymentsTable> MyPaymentsRepository;

        #endregion

        public MyPaymentsRepositoryService(IRepositoryService<MyPaymentsTable> _MyPaymentsRepository)
        {
            MyPaymentsRepository = _MyPaymentsRepository;
        }

        public async Task<bool> DropTable()
        {
            bool RowsAffected = await MyPaymentsRepository.DropTable();
            if (RowsAffected)
            {
                MyPaymentsRepository.CreateTables();
            }
            return RowsAffected;
        }

        public async Task<object> GetAllRecords()
        {
            // Returns every row whose ID is not the empty string.
            return await MyPaymentsRepository.GetList<MyPaymentsTable>(x => x.ID != string.Empty);
        }

        public async Task<object> GetRecord(object obj)
        {
            var payment = (MyPaymentsTable)obj;
            return await MyPaymentsRepository.Get(x => x.ID.Equals(payment.ID));
        }

        public async Task<bool> InsertRecord(object obj)
        {
            var RtnValue = false;
            // obj must be a MyPaymentsTable here, because GetRecord casts it before matching on
            // ID. A null record means the ID is new, so the row is inserted.
            var record = await GetRecord(obj);
            if (record == null)
            {
                RtnValue = await MyPaymentsRepository.Insert((MyPaymentsTable)obj);
            }
            else
            {
                RtnValue = await MyPaymentsRepository.Update((MyPaymentsTable)obj);
            }
            return RtnValue;
        }

        public async Task<bool> RemoveRecord(object obj)
        {
            if (obj != null)
            {
                // The cast needs a string ID; any other type throws InvalidCastException, which
                // this method does not catch.
                var id = (string)obj;
                return await MyPaymentsRepository.Remove<MyPaymentsTable>(x => x.ID.Equals(id));
            }
            else
            {
                return await MyPaymentsRepository.ClearTable("MyPaymentsTable");
            }
        }

        public async Task<bool> UpdateRecord(object obj)
        {
            return await MyPaymentsRepository.Update((MyPaymentsTable)obj);
        }
    }
}
