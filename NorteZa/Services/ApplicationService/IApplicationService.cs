/*
 * Single-method contract for closing the application, with no return value to check.
 */
namespace NorteZa.Services.ApplicationService
{
    public interface IApplicationService
    {
        void closeApplication();
    }
}
