/*
 * Keeps the constructor-supplied response deserializer in a protected field and adds no logic of
 * its own.
 */
using NorteZa.Services.NetworkServices.DeserializeService;

namespace NorteZa.PartialViews.Views.FailPages.PageNotFound.ViewModel
{
    public class PageNotFoundViewModel : Helpers.DIBaseViewModel.BaseViewModel
    {
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;

        public PageNotFoundViewModel(IApiResponseDeserializer _apiResponseDeserializer)
        {
            // Stored as given, with no null check.
            ApiResponseDeserializer = _apiResponseDeserializer;
        }
    }
}
