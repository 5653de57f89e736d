/*
 * Generic contract returning an unconstrained T for a given Fusillade request Priority.
 */
using Fusillade;

namespace NorteZa.Services.NetworkServices
{
    public interface IApiService<T>
    {
        T GetApi(Priority priority);
    }
}
