/*
 * Shapes for the profile response: a success flag, a ProfileResult with the user's name, contact,
 * phone and login flags, and an error object read from the "Error" key. ProfileResult uses
 * PascalCase properties mapped to camelCase JSON keys, while RegistrationStatus mixes both styles.
 * The JsonProperty attributes, not the property names, set the names on the wire.
 */
using System;
using System.Collections.Generic;
using NorteZa.Services.NetworkServices.APIResponseModel;
using Newtonsoft.Json;

namespace NorteZa.UserModule.Profile.Model
{
    public class ProfileResponseModel
    {
        [JsonProperty(PropertyName = "isSuccess")]
        public bool isSuccess { get; set; }

        [JsonProperty(PropertyName = "result")]
        public ProfileResult result { get; set; }

        [JsonProperty(PropertyName = "Error")]
        public ErrorResponse error { get; set; }
    }

    public class ProfileResult
    {
        [JsonProperty("titleId")]
        public string TitleId { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }

        [JsonProperty("email")]
        public string Email { get; set; }

        [JsonProperty("phoneNumber")]
        public string PhoneNumber { get; set; }

        [JsonProperty("birthday")]
        public string Birthday { get; set; }

        [JsonProperty("contactNumber")]
        public string ContactNumber { get; set; }

        /// <summary>
        /// Each entry carries a type id, a type name and status text, all strings; if the key is
        /// missing, the list stays null.
        /// </summary>
        [JsonProperty("registrationStatus")]
        public List<RegistrationStatus> RegistrationStatus { get; set; }

        /// <summary>
        /// Missing boolean keys leave these properties false, the default value of bool.
        /// </summary>
        [JsonProperty("isForeignNumber")]
        public bool IsForeignNumber { get; set; }

        [JsonProperty("phoneNoCountryId")]
        public string PhoneNoCountryId { get; set; }

        /// <summary>
        /// Kept as separate strings next to PhoneNumber, so the country id and the local number
        /// arrive already split.
        /// </summary>
        [JsonProperty("phoneNoWithoutCCode")]
        public string PhoneNoWithoutCCode { get; set; }

        [JsonProperty("isPremiumCustomer")]
        public bool isPremiumCustomer { get; set; }

        [JsonProperty("isFirstLogin")]
        public bool isFirstLogin { get; set; }

        [JsonProperty("isFirstLoginForFullfilmentCenter")]
        public bool isFirstLoginForFullfilmentCenter { get; set; }
    }

    public class RegistrationStatus
    {
        [JsonProperty("typeId")]
        public string TypeId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "phoneNumber")]
        public string phoneNumber { get; set; }

        [JsonProperty(PropertyName = "birthday")]
        public string birthday { get; set; }

        [JsonProperty(PropertyName = "contactNumber")]

        public string contactNumber { get; set; }
    }
}
