namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// A row of the availability page: the store product with its formatted price, its first
    /// promotion's text and whether the substitute search button shows instead of the price.
    /// </summary>
    public class AvailabilityCheckStoreProductDisplayModel
    {
        public AvailabilityCheckStoreProductModel Product { get; set; }
        public string PriceAmount { get; set; }
        public string PromotionDescription { get; set; }
        public bool ShowSearchIcon { get; set; }

        /// <summary>
        /// Bound by the page's XAML row templates; nothing sets them.
        /// </summary>
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
    }
}
