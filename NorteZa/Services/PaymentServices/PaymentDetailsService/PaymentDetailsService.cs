using NorteZa.CartModule.CheckOutPage.Model;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NorteZa.Services.PaymentServices.PaymentDetailsService
{
    /// <summary>
    /// Picks the gateway merchant set up for a currency, card type and transaction type.
    /// </summary>
    public class PaymentDetailsService : IPaymentDetailsService
    {
        /// <summary>
        /// The first entry whose currency, card type and transaction type all equal the selection
        /// (ignoring case and surrounding spaces); null when none does or the list is null.
        /// </summary>
        public MerchantDetails GetMerchantDetails(ObservableCollection<MerchantDetails> merchantDetailsList, string selectedCurrency, string selectedCardType, string transactionType)
        {
            return merchantDetailsList?.FirstOrDefault(m => m != null
                && Same(m.merchantCurrency, selectedCurrency)
                && Same(m.cardType, selectedCardType)
                && Same(m.transactionType, transactionType));
        }

        static bool Same(string a, string b)
        {
            return string.Equals(a?.Trim(), b?.Trim(), StringComparison.OrdinalIgnoreCase);
        }
    }
}
