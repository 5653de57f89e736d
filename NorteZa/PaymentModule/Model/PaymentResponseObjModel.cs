/*
 * Mirrors a flat response of snake_case fields one to one, each key identical to its property
 * name, so Newtonsoft.Json can fill it directly and PaymentRequestModel can carry it.
 */
using Newtonsoft.Json;
using System;

namespace NorteZa.PaymentModule.Model
{
	public class PaymentResponseObjModel
	{		
		[JsonProperty("utf8")]
		public string utf8 { get; set; }

		[JsonProperty("req_card_number")]
		public string req_card_number { get; set; }

		[JsonProperty("req_locale")]
		public string req_locale { get; set; }

		/// <summary>
		/// Kept as an opaque string; nothing in this class checks it against the other fields.
		/// </summary>
		[JsonProperty("signature")]
		public string signature { get; set; }

		[JsonProperty("req_card_type_selection_indicator")]
		public string req_card_type_selection_indicator { get; set; }

		[JsonProperty("auth_trans_ref_no")]
		public string auth_trans_ref_no { get; set; }

		[JsonProperty("req_bill_to_surname")]
		public string req_bill_to_surname { get; set; }

		[JsonProperty("req_bill_to_address_city")]
		public string req_bill_to_address_city { get; set; }

		/// <summary>
		/// Typed as DateTime, so Newtonsoft must parse this value as a date: a string it cannot
		/// parse makes deserialization throw, and a missing key leaves DateTime.MinValue.
		/// </summary>
		[JsonProperty("req_card_expiry_date")]
		public DateTime req_card_expiry_date { get; set; }

		[JsonProperty("reason_code")]
		public string reason_code { get; set; }

		/// <summary>
		/// Amounts stay strings here, so their text is kept as received with no numeric parsing;
		/// convert them explicitly before comparing with PaymentModel.amount, which is a Double.
		/// </summary>
		[JsonProperty("auth_amount")]
		public string auth_amount { get; set; }

		[JsonProperty("auth_response")]
		public string auth_response { get; set; }

		[JsonProperty("req_bill_to_forename")]
		public string req_bill_to_forename { get; set; }

		[JsonProperty("req_payment_method")]
		public string req_payment_method { get; set; }

		[JsonProperty("request_token")]
		public string request_token { get; set; }

		[JsonProperty("auth_time")]
		public string auth_time { get; set; }

		[JsonProperty("req_amount")]
		public string req_amount { get; set; }

		[JsonProperty("req_bill_to_email")]
		public string req_bill_to_email { get; set; }

		[JsonProperty("transaction_id")]
		public string transaction_id { get; set; }

		[JsonProperty("req_currency")]
		public string req_currency { get; set; }

		[JsonProperty("req_card_type")]
		public string req_card_type { get; set; }

		/// <summary>
		/// decision and message are free strings; no enum restricts their values here.
		/// </summary>
		[JsonProperty("decision")]
		public string decision { get; set; }

		[JsonProperty("message")]
		public string message { get; set; }

		[JsonProperty("signed_field_names")]
		public string signed_field_names { get; set; }

		[JsonProperty("req_transaction_uuid")]
		public string req_transaction_uuid { get; set; }

		[JsonProperty("auth_avs_code")]
		public string auth_avs_code { get; set; }

		[JsonProperty("auth_code")]
		public string auth_code { get; set; }

		[JsonProperty("req_bill_to_address_country")]
		public string req_bill_to_address_country { get; set; }

		[JsonProperty("req_transaction_type")]
		public string req_transaction_type { get; set; }

		[JsonProperty("req_access_key")]
		public string req_access_key { get; set; }

		[JsonProperty("req_profile_id")]
		public string req_profile_id { get; set; }

		[JsonProperty("req_reference_number")]
		public string req_reference_number { get; set; }

		/// <summary>
		/// Also a DateTime, so the same parsing rule as req_card_expiry_date applies.
		/// </summary>
		[JsonProperty("signed_date_time")]
		public DateTime signed_date_time { get; set; }

		[JsonProperty("req_bill_to_address_line1")]
		public string req_bill_to_address_line1 { get; set; }

		public PaymentResponseObjModel()
		{
		}
	}
}
