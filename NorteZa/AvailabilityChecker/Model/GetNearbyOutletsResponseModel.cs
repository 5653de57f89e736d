using System.Collections.ObjectModel;
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;

namespace NorteZa.AvailabilityChecker.Model
{
    /// <summary>
    /// Stores near a GPS point or location; additionalInfo names the location they were found for.
    /// </summary>
    public class GetNearbyOutletsResponseModel
    {
        [JsonProperty("isSuccess")]
        public bool IsSuccess { get; set; }

        [JsonProperty("error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty("result")]
        public ObservableCollection<Store> Result { get; set; }

        [JsonProperty("additionalInfo")]
        public string AdditionalInfo { get; set; }
    }
}
