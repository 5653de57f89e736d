/*
 * Pairs a selected reference-data subcategory with a verification flag for passing between pages.
 */
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.CategoryModule.Model
{
    public class SubCategoryNavigation
    {
        public SubCategoryNavigation()
        {
        }

        public ReferenceDataResult SubCategory { get; set; }

        public bool IsVerify { get; set; }
    }
}
