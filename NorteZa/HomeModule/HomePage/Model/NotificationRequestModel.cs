namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// Body of the notification list call. No screen builds one yet, so it has no fields and goes
    /// out as an empty JSON object.
    /// </summary>
    public class NotificationRequestModel
    {
    }
}
