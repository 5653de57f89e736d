namespace NorteZa.Order.Model
{
    /// <summary>
    /// A row of the order list; OrderStatusString is the label shown for OrderStatus.
    /// </summary>
    public class OrderListModel
    {
        public string OrderNo { get; set; }
        public string OrderDate { get; set; }
        public OrderStatus OrderStatus { get; set; }
        public string OrderStatusString { get; set; }
        public OrderType OrderType { get; set; }
        public double OrderTotal { get; set; }
    }
}
