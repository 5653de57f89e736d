/*
 * Generic data access for one table type T, using the connection that the injected database
 * service returns on each call. The constructor creates the tables at once, so they exist before
 * any query runs. Every operation wraps its database call in a try block and reports failures to
 * App Center through TrackError. CreateTables and DropTable then swallow the error, while the
 * other methods rethrow it. Write methods turn the connection's returned count into a bool that is
 * true when the count is nonzero.
 */
using NorteZa.Services.DBServices;
using NorteZa.Services.DBServices.DataBaseTables;
using Microsoft.AppCenter.Crashes;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices
{
    public class RepositoryService<T> : IRepositoryService<T> where T : class, new()
    {
        #region Private Variables
        /// <summary>
        /// Each method asks this service for the connection at call time; this class keeps no
        /// connection of its own.
        /// </summary>
        protected readonly IDatabaseService DatabaseService;
        #endregion

        public RepositoryService(IDatabaseService _DatabaseService)
        {
            DatabaseService = _DatabaseService;
            // Runs during construction, but CreateTables catches its own errors, so a failure here
            // is reported and never thrown out of the constructor.
            CreateTables();
        }

        /// <summary>
        /// Delegates to the database service's CreateTables, which takes no type argument. The
        /// per-table services call it again after a drop to rebuild what was removed.
        /// </summary>
        public void CreateTables()
        {
            try
            {
                DatabaseService.CreateTables();
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
            }
        }

        public async Task<bool> DropTable()
        {
            int RowsAffected = 0;
            try
            {
                RowsAffected = await DatabaseService.GetDatabaseConnection().DropTableAsync<T>();
            }
            catch (System.Exception ex)
            {
                // A failed drop is reported and leaves the count at 0, so the caller gets false
                // instead of an exception.
                TrackError(ex);
            }
            return RowsAffected != 0;
        }

        public async Task<List<T>> Get()
        {
            try
            {
                return await DatabaseService.GetDatabaseConnection().Table<T>().ToListAsync();
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Returns the first row matching the predicate. Callers in this code treat a null result
        /// as no match.
        /// </summary>
        public async Task<T> Get(Expression<System.Func<T, bool>> predicate)
        {
            try
            {
                return await DatabaseService.GetDatabaseConnection().FindAsync(predicate);
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public async Task<List<T>> GetList<TValue>(Expression<System.Func<T, bool>> predicate)
        {
            try
            {
                var Tables = DatabaseService.GetDatabaseConnection().Table<T>();
                // A null predicate skips the filter, so the call returns every row of the table.
                if (predicate != null)
                {
                    Tables = Tables.Where(predicate);
                }
                return await Tables.ToListAsync();
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public async Task<bool> Insert(T TObject)
        {
            try
            {
                return await DatabaseService.GetDatabaseConnection().InsertAsync(TObject) != 0;
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public async Task<bool> Remove(T TObject)
        {
            try
            {
                return await DatabaseService.GetDatabaseConnection().DeleteAsync(TObject) != 0;
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public async Task<bool> Remove<TValue>(Expression<System.Func<T, bool>> predicate)
        {
            try
            {
                int RowsAffected = 0;
                // With a null predicate nothing is looked up or deleted, and the result is false.
                if (predicate != null)
                {
                    // Only the first row matching the predicate is fetched and deleted. If two
                    // rows match, one of them remains.
                    var TObject = await Get(predicate);
                    if (TObject != null)
                    {
                        RowsAffected = await DatabaseService.GetDatabaseConnection().DeleteAsync(TObject);
                    }
                }
                return (RowsAffected != 0);
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public async Task<bool> Update(T TObject)
        {
            try
            {
                return await DatabaseService.GetDatabaseConnection().UpdateAsync(TObject) != 0;
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        public async Task<bool> ClearTable(string TableName)
        {
            try
            {
                // Wraps the table name in double quotes and doubles any quote inside it, so a name
                // such as a"b becomes "a""b" and stays one quoted identifier. The result is true
                // only when at least one row was deleted, so clearing an empty table returns
                // false.
                return await DatabaseService.GetDatabaseConnection().ExecuteAsync("DELETE FROM \"" + TableName.Replace("\"", "\"\"") + "\"") != 0;
            }
            catch (System.Exception ex)
            {
                TrackError(ex);
                throw ex;
            }
        }

        /// <summary>
        /// Reports a handled exception to App Center Crashes and returns without rethrowing.
        /// </summary>
        static void TrackError(System.Exception ex)
        {
            Crashes.TrackError(ex);
        }
    }
}
