/*
 * Plain data holder pairing a department's name and id with its sub-department's name and id.
 */
namespace NorteZa.HomeModule.ItemSearchPage.Model
{
    public class CategoriFilterObj
    {
        public string departmentName { get; set; }
        public string departmentId { get; set; }
        public string subDepartmentName { get; set; }
        public string subDepartmentId { get; set; }
    }
}
