namespace NorteZa.UserModule.SignUp.Model
{
    /// <summary>
    /// Body of the create account call. No screen builds one yet, so it has no fields and goes out
    /// as an empty JSON object.
    /// </summary>
    public class SignUpRequestModel
    {
    }
}
