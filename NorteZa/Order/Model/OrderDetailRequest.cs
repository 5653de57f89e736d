namespace NorteZa.Order.Model
{
    /// <summary>
    /// Body of the my order details call: the number of the order whose lines are asked for.
    /// </summary>
    public class OrderDetailRequest
    {
        public string orderNo { get; set; }
    }
}
