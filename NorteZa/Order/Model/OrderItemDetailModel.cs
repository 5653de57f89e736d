namespace NorteZa.Order.Model
{
    /// <summary>
    /// One line of an order as the order detail page shows it; HasDscount shows the promotion note
    /// (DiscountString).
    /// </summary>
    public class OrderItemDetailModel
    {
        public string ItemName { get; set; }
        public double ItemTotal { get; set; }
        public double ItemPrice { get; set; }
        public string ItemWeight { get; set; }
        public double ItemCount { get; set; }
        public string ItemType { get; set; }
        public string DiscountString { get; set; }
        public bool HasDscount { get; set; }
    }
}
