namespace NorteZa
{
    /// <summary>A product of the kit's ecommerce screens.</summary>
    public class ProductData
    {
        public string Name { get; set; }

        public string Description { get; set; }

        public double Price { get; set; }

        /// <summary>Image file or address of the product picture.</summary>
        public string Image { get; set; }
    }
}
