/*
 * Declares a lookup that returns one MerchantDetails from a given collection, given a currency, a
 * card type and a transaction type.
 */
using NorteZa.CartModule.CheckOutPage.Model;
using System.Collections.ObjectModel;

namespace NorteZa.Services.PaymentServices.PaymentDetailsService
{
    public interface IPaymentDetailsService
    {
        MerchantDetails GetMerchantDetails(ObservableCollection<MerchantDetails> merchantDetailsList, string selectedCurrency, string selectedCardType, string transactionType);
    }
}
