namespace NorteZa.UtilityModule.Model
{
    /// <summary>
    /// Body of the utility commission call. No screen builds one yet, so it has no fields and goes
    /// out as an empty JSON object.
    /// </summary>
    public class CommissionRequestModel
    {
    }
}
