/*
 * Plain holder for a category code, subcategory code and subcategory name, with no behaviour.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.CategoryModule.Model
{
    public class SubCategoryModel
    {
        public SubCategoryModel()
        {
        }

        public string CategoryCode { get; set; }
        public string SubCategoryCode { get; set; }
        public string SubCategoryName { get; set; }
    }
}
