namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Body of the user delete call. No screen builds one yet, so it has no fields and goes out as
    /// an empty JSON object.
    /// </summary>
    public class UserDeleteRequestModel
    {
    }
}
