namespace NorteZa.Order.Model
{
    /// <summary>
    /// Body of the my orders call. No screen builds one yet, so it has no fields and goes out as an
    /// empty JSON object.
    /// </summary>
    public class OrderRequestModel
    {
    }
}
