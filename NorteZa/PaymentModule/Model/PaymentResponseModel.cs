/*
 * Carries a payment call's result as a success flag plus an ErrorResponse, serialized under the
 * capitalized key "Error".
 */
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.PaymentModule.Model
{
	public class PaymentResponseModel
	{
		[JsonProperty("isSuccess")]
		public bool isSuccess { get; set; }

		[JsonProperty("Error")]
		public ErrorResponse Error { get; set; }

		public PaymentResponseModel()
		{
		}
	}
}
