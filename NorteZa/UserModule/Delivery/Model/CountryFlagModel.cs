namespace NorteZa.UserModule.Delivery.Model
{
    /// <summary>
    /// A phone country offered by the country picker popup, with its flag image, dialling code
    /// and the allowed number length.
    /// </summary>
    public class CountryFlagModel
    {
        public string CountryId { get; set; }
        public string CountryName { get; set; }
        public string CountryImage { get; set; }
        public string CountryCode { get; set; }
        public int Max { get; set; }
        public int Min { get; set; }
        /// <summary>
        /// The entry with Order 1 is the default country.
        /// </summary>
        public int Order { get; set; }
    }
}
