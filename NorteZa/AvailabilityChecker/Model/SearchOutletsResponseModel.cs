using System.Collections.ObjectModel;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Places matching the typed text of the outlet search.
    /// </summary>
    public class SearchOutletsResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public ObservableCollection<Outlet> Result { get; set; }
    }
}
