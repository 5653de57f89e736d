namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// A substitute listed under a tapped product, with its formatted price and, when it has one,
    /// the "Now ..., was ..." promotion text.
    /// </summary>
    public class AvailabilityCheckStoreSimilarProductDisplayModel
    {
        public AvailabilityCheckStoreProductModel Product { get; set; }
        public string PriceAmount { get; set; }
        public string PromotionDescription { get; set; }

        /// <summary>
        /// Bound by the page's XAML substitute templates; nothing sets them.
        /// </summary>
        public string ProductCode { get; set; }
        public string ProductDescription { get; set; }
    }
}
