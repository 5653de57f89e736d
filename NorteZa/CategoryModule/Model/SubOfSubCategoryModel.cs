/*
 * Plain holder for a category code, subcategory code and subcategory name, with no behaviour.
 */
namespace NorteZa.CategoryModule.Model
{
    public class SubOfSubCategoryModel
    {
        public SubOfSubCategoryModel()
        {
        }
        public string CategoryCode { get; set; }
        public string SubCategoryCode { get; set; }
        public string SubCategoryName { get; set; }
    }
}
