namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// A product whose discount text the common methods service formats. The app reads no member
    /// of it yet.
    /// </summary>
    public class Product
    {
    }
}
