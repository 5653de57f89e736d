namespace NorteZa.PartialViews.Popups.ChangeOrderPopups
{
    /// <summary>
    /// An item that cannot be kept when the order moves to another outlet or date (for example
    /// one the outlet does not sell on a holiday), listed in the change-order popups.
    /// ConcatString is the line shown for it, e.g. "1) Bread - 2Items".
    /// </summary>
    public class OutletChangeItemModel
    {
        /// <summary>
        /// The item's id, used to find it again in the searched items.
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// The item's name.
        /// </summary>
        public string Item { get; set; }

        /// <summary>
        /// 1-based position in the list.
        /// </summary>
        public int ItemIndex { get; set; }

        public string ConcatString { get; set; }
    }
}
