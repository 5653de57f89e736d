/*
 * Models the currency choices offered at checkout. CurrencyResponse wraps the list the server
 * returns. Each CurrencyModel adds view state (checked, enabled, visible, opacity) whose setters
 * raise property change so bound controls refresh. exchangeRate derives a display line from the
 * code and rate, and that line is empty for LKR.
 */
using Newtonsoft.Json;
using NorteZa.Services.NetworkServices.APIResponseModel;
using System.Collections.Generic;
using NorteZa.Helpers.DIBaseViewModel;

namespace NorteZa.CartModule.CheckOutPage.Model
{
    public class CurrencyModel : BaseViewModel
    {
        private bool _IsCheckedCurrency;
        [JsonProperty(PropertyName = "jeP_T_CurrencyId")]
        public string jeP_T_CurrencyId { get; set; }

        /// <summary>
        /// The JSON "currencyCode" is read into currencyName, which exchangeRate compares against
        /// "LKR".
        /// </summary>
        [JsonProperty(PropertyName = "currencyCode")]
        public string currencyName { get; set; }

        [JsonProperty(PropertyName = "currencyRate")]
        public double rate { get; set; }

        [JsonProperty(PropertyName = "isDefault")]
        public bool isDefault { get; set; }

        public string exchangeRate
        {
            get
            {
                // For example, "USD" with rate 300.5 gives "1 USD = 300.5 LKR", while "LKR" gives
                // an empty string. The check is case-sensitive, so "lkr" still gets a line, and a
                // null code yields "1  = 0 LKR" when the rate is 0. rate.ToString() follows the
                // current culture, so the decimal separator can vary by device.
                return ((currencyName != "LKR") ? "1 " + currencyName + " = " + rate.ToString() + " LKR" : "");
            }
        }

        public bool IsCheckedCurrency
        {
            get { return _IsCheckedCurrency; }
            set
            {
                _IsCheckedCurrency = value;
                OnPropertyChanged("IsCheckedCurrency");
            }
        }

        /// <summary>
        /// Starts fully opaque at 1; 0 is fully transparent.
        /// </summary>
        private double fieldOpacity = 1;
        public double FieldOpacity
        {
            get
            {
                return this.fieldOpacity;
            }

            set
            {
                this.fieldOpacity = value;
                OnPropertyChanged("FieldOpacity");
            }
        }

        /// <summary>
        /// Starts true, so new items are selectable until a caller disables them.
        /// </summary>
        private bool isEnabledCurrency= true;
        public bool IsEnabledCurrency
        {
            get => isEnabledCurrency;
            set
            {
                isEnabledCurrency = value;
                OnPropertyChanged("IsEnabledCurrency");
            }
        }

        private bool isVisible1 = true;
        public bool isVisible
        {
            get => isVisible1;
            set
            {
                // The change is raised as "isVisible", the public name, not the backing field
                // isVisible1.
                isVisible1 = value;
                OnPropertyChanged("isVisible");
            }
        }
    }

    public class CurrencyResponse
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "error")]
        public ErrorResponse Error { get; set; }

        [JsonProperty(PropertyName = "validTill")]
        public string validTill { get; set; }

        [JsonProperty(PropertyName = "result")]
        public List<CurrencyModel> result { get; set; }

    }


}
