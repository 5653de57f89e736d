using SQLite;

namespace NorteZa.Services.DBServices.DataBaseTables
{
    /// <summary>
    /// The product names kept on the device for the search box's suggestions, refilled from the
    /// server at start-up.
    /// </summary>
    public class SearchTable
    {
        [PrimaryKey, AutoIncrement]
        public int Id { get; set; }

        public string ItemCode { get; set; }

        public string ItemName { get; set; }
    }
}
