using SQLite;

namespace NorteZa.Services.DBServices.DataBaseTables
{
    /// <summary>
    /// A product category kept on the device, found by its id.
    /// </summary>
    public class ProductCategories
    {
        [PrimaryKey]
        public int PRDCAT_ID { get; set; }
    }
}
