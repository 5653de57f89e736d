/*
 * Record-level storage contract whose methods take and return object, so callers cast the results;
 * the argument of RemoveRecord defaults to null.
 */
using System.Threading.Tasks;

namespace NorteZa.Services.RepositoryServices.ViewModelRepositoryService
{
    public interface IViewModelRepositoryService<T> where T : class
    {
        Task<object> GetRecord(object obj);
        Task<bool> RemoveRecord(object obj = null);
        Task<bool> InsertRecord(object obj);
        Task<bool> UpdateRecord(object obj);
        Task<bool> DropTable();
        Task<object> GetAllRecords();

        Task<object> GetCuztormizeList(string dealType);
    }
}
