/*
 * Contract with two parameterless boolean checks, IsValidToken and IsGuest.
 */
namespace NorteZa.Services.AuthService
{
    public interface IAuthService
    {
        bool IsValidToken();
        bool IsGuest();
    }
}
