/*
 * Holds the ids of a chosen category and its chosen subcategory.
 */
namespace NorteZa.HomeModule.ItemSearchPage.Model
{
    public class SelectedCategory
    {
        public string SelectedCategoryId { get; set; }
        public string SelectedSubCategoryId { get; set; }
    }
}
