/*
 * Holds an IApiResponseDeserializer passed to the constructor in a protected read-only field for
 * derived classes, and adds nothing else to BaseViewModel.
 */
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Services.NetworkServices.DeserializeService;

namespace NorteZa.PartialViews.Views.FailPages.TransactionFailed.ViewModel
{
    public class TransactionFailedViewModel: BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        public TransactionFailedViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            ApiResponseDeserializer = _apiResponseDeserializer;
        }

        
    }
}
