using System.Collections.Generic;

namespace NorteZa
{
    /// <summary>
    /// The products of the ecommerce screens (ProductsGridPage, ProductsGridVariantPage,
    /// ProductsCarouselPage). The pages pass their XAML file's name, or null; all get the same sample.
    /// </summary>
    public class ProductsCatalogViewModel
    {
        public ProductsCatalogViewModel(string pageName)
        {
            List = new List<ProductData>
            {
                new ProductData { Name = "Organic apples", Description = "A bag of crisp red apples, 1 kg.", Price = 3.49, Image = "product_01.jpg" },
                new ProductData { Name = "Sourdough loaf", Description = "Baked this morning, 800 g.", Price = 4.20, Image = "product_02.jpg" },
                new ProductData { Name = "Greek yoghurt", Description = "Plain, full fat, 500 g.", Price = 2.15, Image = "product_03.jpg" },
                new ProductData { Name = "Olive oil", Description = "Extra virgin, 750 ml.", Price = 8.90, Image = "product_04.jpg" },
                new ProductData { Name = "Coffee beans", Description = "Medium roast, 250 g.", Price = 6.75, Image = "product_05.jpg" },
            };
        }

        public List<ProductData> List { get; }
    }
}
