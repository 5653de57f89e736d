namespace NorteZa.Order.Model
{
    /// <summary>
    /// An entry under one step of the order tracker. The app reads no member of it yet.
    /// </summary>
    public class TrackerDataModel
    {
    }
}
