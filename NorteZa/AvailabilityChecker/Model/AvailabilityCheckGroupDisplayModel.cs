using System.Collections.ObjectModel;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// One store's group in the grouped availability list; the items are its product rows.
    /// </summary>
    public class AvailabilityCheckGroupDisplayModel : ObservableCollection<AvailabilityCheckStoreProductDisplayModel>
    {
        public string StoreId { get; set; }
        public string StoreName { get; set; }
    }
}
