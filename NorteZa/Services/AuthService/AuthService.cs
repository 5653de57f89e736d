/*
 * Reads claims from the stored access token to tell whether the user is a guest and whether the
 * token is unexpired; any read or parse failure yields false.
 */
using System;
using NorteZa.Helpers.Settings;
using System.IdentityModel.Tokens.Jwt;

namespace NorteZa.Services.AuthService
{
    public class AuthService : IAuthService
    {
        public bool IsGuest()
        {
            try
            {
                JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler();
                JwtSecurityToken token = handler.ReadJwtToken(Settings.CurrentAccessToken);
                object isGuest = string.Empty;

                if (!token.Payload.TryGetValue("IsGuestAccount", out isGuest))
                {
                    return false;
                }

                // The claim must be a string such as "true" or "False"; a non-string value fails
                // the cast and another string fails Parse, both returning false.
                return bool.Parse((string)isGuest);
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public bool IsValidToken()
        {
            try
            {
                JwtSecurityTokenHandler handler = new JwtSecurityTokenHandler();
                JwtSecurityToken token = handler.ReadJwtToken(Settings.CurrentAccessToken);

                // A token without an exp claim throws here and so counts as invalid.
                var exp = token.Payload["exp"];

                // exp holds Unix seconds, converted to local time to compare with DateTime.Now.
                var validTo = DateTimeOffset.FromUnixTimeSeconds(Convert.ToInt64(exp)).LocalDateTime;

                if (validTo > DateTime.Now)
                {
                    return true;
                }

                return false;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
    }
}
