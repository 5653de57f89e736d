/*
 * Declares card brand and payment method enums nested inside one holder class.
 */
namespace NorteZa.Helpers
{
	public class PublicEnums
	{
        public enum CreditCardType
        {
            Master,
            Visa
        }

        public enum PaymentType
        {
            Card,
            Cash,
            Nexus
        }
    }
}
