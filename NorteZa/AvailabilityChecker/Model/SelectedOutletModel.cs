namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// A store chosen for the availability check, passed between pages as navigation data.
    /// </summary>
    public class SelectedOutletModel
    {
        public string OutletCode { get; set; }
        public string OutletName { get; set; }
    }
}
