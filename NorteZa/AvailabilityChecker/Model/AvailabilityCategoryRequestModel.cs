namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Body of the availability home page categories call. No screen builds one yet, so it has no
    /// fields and goes out as an empty JSON object.
    /// </summary>
    public class AvailabilityCategoryRequestModel
    {
    }
}
