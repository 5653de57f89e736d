namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// Body of the default info call. No screen builds one yet, so it has no fields and goes out as
    /// an empty JSON object.
    /// </summary>
    public class DefaultInfoRequestModel
    {
    }
}
