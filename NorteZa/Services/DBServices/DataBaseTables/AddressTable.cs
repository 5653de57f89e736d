using SQLite;

namespace NorteZa.Services.DBServices.DataBaseTables
{
    /// <summary>
    /// A delivery address kept on the device.
    /// </summary>
    public class AddressTable
    {
        [PrimaryKey]
        public int ADDRESS_ID { get; set; }

        /// <summary>
        /// Marks the default address: the address service looks addresses up by this value.
        /// </summary>
        public int ADDRESS_Default { get; set; }
    }
}
