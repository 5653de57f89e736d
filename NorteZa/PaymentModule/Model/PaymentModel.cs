/*
 * Holds one payment's outcome for JSON exchange: token, date, currency, reference, amount, gateway
 * decision and message, each under a JSON key identical to its property name.
 */
using Newtonsoft.Json;
using System;

namespace NorteZa.PaymentModule.Model
{
	public class PaymentModel
	{		
		[JsonProperty("payToken")]
		public string payToken { get; set; }

		[JsonProperty("transactionDate")]
		public DateTime transactionDate { get; set; }

		[JsonProperty("currency")]
		public string currency { get; set; }

		[JsonProperty("transactionReference")]
		public string transactionReference { get; set; }

		/// <summary>
		/// Amount is a Double here, while the amounts in PaymentResponseObjModel stay strings.
		/// </summary>
		[JsonProperty("amount")]
		public Double amount { get; set; }

		[JsonProperty("paymentDecision")]
		public string paymentDecision { get; set; }

		[JsonProperty("paymentGatewayMsg")]
		public string paymentGatewayMsg { get; set; }

		public PaymentModel()
		{
		}
	}
}
