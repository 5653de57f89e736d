/*
 * SQLite-net database contract to check existence, get and dispose the async connection, and
 * create tables asynchronously.
 */
using System.Threading.Tasks;
using SQLite;

namespace NorteZa.Services.DBServices
{
    public interface IDatabaseService
    {
        bool CheckDatabaseExistence();

        SQLiteAsyncConnection GetDatabaseConnection();

        void DisposeDatabaseConnection();

        Task CreateTables();
    }
}
