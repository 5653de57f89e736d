/*
 * Shows a timed thank-you after sign-up. Five seconds after construction it navigates to the
 * delivery and pickup view model and then removes the last back-stack entry.
 */
using System;
using System.Threading.Tasks;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.UserModule.Delivery.ViewModel;

namespace NorteZa.UserModule.SignUp.ViewModel
{
    public class SignUpThankyouViewModel : BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        public SignUpThankyouViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
            // Constructors cannot await, so the delay and navigation run on their own; any
            // failures are caught and tracked inside NavigateToDelivery.
            NavigateToDelivery();

        }

        private async Task NavigateToDelivery()
        {
            try
            {
                await Task.Delay(5000);
                await NavigationService.NavigateToAsync<DeliveryPickupViewModel>();
                await NavigationService.RemoveLastFromBackStackAsync();
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
        }
    }
}
