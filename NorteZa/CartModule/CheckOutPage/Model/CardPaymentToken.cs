/*
 * Shapes the JSON reply for saved payment cards. CardPaymentToken wraps a success flag, an error,
 * a validity string and a list of Cards, and each card maps its fields through Newtonsoft
 * attributes. Cards also has an IsChecked flag that raises a property change, so a bound list can
 * show which card is selected.
 */
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class CardPaymentToken
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        /// <summary>
        /// NullValueHandling.Ignore skips this setter when "result" is null on read, and omits the
        /// field when it is null on write.
        /// </summary>
        [JsonProperty(PropertyName = "result", NullValueHandling = NullValueHandling.Ignore)]
        public List<Cards> result { get; set; }
    }

    public class Cards : BaseViewModel
    {
        /// <summary>
        /// The JSON "cardNumber" field is read into DisplayName, so renaming the property is
        /// harmless but changing the JSON name breaks the mapping.
        /// </summary>
        [JsonProperty(PropertyName = "cardNumber")]
        public string DisplayName { get; set; }

        private bool _IsChecked;
        [JsonProperty(PropertyName = "paymentToken")]
        public string PaymentToken { get; set; }

        [JsonProperty(PropertyName = "cardType")]
        public string cardType { get; set; }

        public bool IsChecked
        {
            get { return _IsChecked; }
            set
            {
                _IsChecked = value;
                // The string must match the property name exactly, or bound views will not
                // refresh.
                OnPropertyChanged("IsChecked");
            }
        }

        [JsonProperty(PropertyName = "customerPaymentTokenID")]
        public string customerPaymentTokenID { get; set; }
    }
}
