/*
 * Declares a model type holding no data, built only through its parameterless constructor.
 */
namespace NorteZa.UserModule.OTP.Model
{
    public class SignUpOTPModel
    {
        public SignUpOTPModel()
        {
        }
    }
}
