/*
 * Bundles an order id with its PaymentModel, a card string and the raw response object into one
 * JSON-serializable request.
 */
using Newtonsoft.Json;

namespace NorteZa.PaymentModule.Model
{
	public class PaymentRequestModel
	{
		[JsonProperty("orderId")]
		public string orderId { get; set; }

		[JsonProperty("payment")]
		public PaymentModel payment { get; set; }

		[JsonProperty("paymentCard")]
		public string paymentCard { get; set; }

		[JsonProperty("paymentResponseObj")]
		public PaymentResponseObjModel paymentResponseObj { get; set; }

		public PaymentRequestModel()
		{
		}
	}
}
