namespace NorteZa.Order.Model
{
    /// <summary>
    /// An item of a repeated order that cannot be added again; ConcatString is the numbered line
    /// shown for it, e.g. "1) Milk".
    /// </summary>
    public class RepeatOrderItem
    {
        public string Item { get; set; }
        public int ItemIndex { get; set; }
        public string ConcatString { get; set; }
    }
}
