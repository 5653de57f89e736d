namespace NorteZa.NexusModule.NexusRegistration.Model
{
    /// <summary>
    /// Body of the loyalty (Nexus) registration call. No screen builds one yet, so it has no fields
    /// and goes out as an empty JSON object.
    /// </summary>
    public class NexusRegistrationRequestModel
    {
    }
}
