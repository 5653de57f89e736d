/*
 * Builds one reference-data request for the given date and the current delivery address or pickup
 * outlet. It sends the request and returns each slot's timeSlotFromTo text in the order the server
 * sent them. A failed status, an unsuccessful reply or a null result list gives an empty list.
 * Exceptions from the network call are not caught here and reach the caller.
 * DateTimeSelectionViewModel catches them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using NorteZa.CartModule.CheckOutPage.Model;
using NorteZa.Helpers.Settings;
using NorteZa.Services.NetworkServices;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.Model;
using NorteZa.Utills;

namespace NorteZa.CartModule.CheckOutPage.ViewModel
{
    /// <summary>
    /// Loads the free delivery or pickup time slots of one day: reference data of type "TimeSlot"
    /// (shared-service/getreferencedata) for the address or outlet in Settings.
    /// </summary>
    public static class TimeSlotLoader
    {
        public const string REF_TIMESLOT = "TimeSlot";

        public static async Task<List<string>> LoadAsync(IApiManager apiManager, IApiResponseDeserializer deserializer, DateTime date)
        {
            // The same rule as CheckoutOrderBuilder applies: only the exact string "Pickup" means
            // pickup. This keeps the slots requested matching the order that is later sent.
            bool pickup = Settings.deliveryOptionFlag == "Pickup";
            // The date goes as year-month-day text without a time, formatted invariantly so the
            // device culture cannot change it.
            var req = new ReferenceDataRequest
            {
                type = REF_TIMESLOT,
                parentId = "",
                deliveryAddressId = pickup ? "" : Settings.deliveryAddressIdFlag,
                storeId = pickup ? Settings.outletIdFlag : "",
                date = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
                clientId = Constants.CLIENT_ID,
                deviceId = Constants.DEVICE_ID,
                deviceType = Constants.DEVICE_TYPE
            };
            var slots = new List<string>();
            var response = await apiManager.GetReferenceData(req);
            if (response.IsSuccessStatusCode)
            {
                var result = await deserializer.GetResponseDeserialized<TimeslotResponseModel>(response);
                if (result?.isSuccess == true && result.result != null)
                {
                    foreach (var slot in result.result)
                    {
                        slots.Add(slot.timeSlotFromTo);
                    }
                }
            }
            return slots;
        }
    }
}
