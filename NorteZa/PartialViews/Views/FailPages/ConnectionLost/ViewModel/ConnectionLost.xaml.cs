/*
 * Keeps the constructor-supplied response deserializer and a settable image height, and adds no
 * logic of its own.
 */
using NorteZa.Services.NetworkServices.DeserializeService;

namespace NorteZa.PartialViews.Views.FailPages.ConnectionLost.ViewModel
{
    public class ConnectionLostViewModel : Helpers.DIBaseViewModel.BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        /// <summary>
        /// Auto-property, so its setter raises no change notification itself.
        /// </summary>
        public double ParallaxableImageHeight { get; set; }

        public ConnectionLostViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
        }
    }
}
