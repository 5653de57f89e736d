/*
 * Generic async data-access contract over a table type T, which must be a class with a
 * parameterless constructor. It covers reads in full or by predicate, insert, update, removal, and
 * creating, dropping and clearing tables.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices
{
    public interface IRepositoryService<T> where T : class, new()
    {
        Task<List<T>> Get();
        Task<T> Get(Expression<System.Func<T, bool>> predicate);
        Task<List<T>> GetList<TValue>(Expression<System.Func<T, bool>> predicate);
        Task<bool> Insert(T TObject);
        Task<bool> Remove(T TObject);
        Task<bool> Remove<TValue>(Expression<System.Func<T, bool>> predicate);
        Task<bool> Update(T TObject);
        Task<bool> DropTable();
        void CreateTables();

        Task<bool> ClearTable(string obj);
    }
}
