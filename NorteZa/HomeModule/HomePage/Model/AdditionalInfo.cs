namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// An entry of the additionalInfo list that some replies (custom pages, search strings) carry
    /// beside their result. The app reads nothing from it; the entries are only kept.
    /// </summary>
    public class AdditionalInfo
    {
    }
}
