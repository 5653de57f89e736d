namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Body of the home page categories call. No screen builds one yet, so it has no fields and
    /// goes out as an empty JSON object.
    /// </summary>
    public class HomaMaincategoryRequestModel
    {
    }
}
