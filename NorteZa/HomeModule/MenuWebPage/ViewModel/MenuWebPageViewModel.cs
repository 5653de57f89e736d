/*
 * On every Initialize, fetches all client settings and takes the value of the setting whose type
 * equals the WebviewType's enum name as the page address. Title comes from a fixed mapping. An
 * argument that is not a WebviewType returns before any request. A reply that reports failure with
 * an error shows it in an alert. A non-success HTTP status shows nothing. In every case the
 * finally block hides the loading indicator.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.HomeModule.MenuWebPage.Model;
using NorteZa.Services.NetworkServices.DeserializeService;
using NorteZa.Utills;

namespace NorteZa.HomeModule.MenuWebPage.ViewModel
{
    /// <summary>
    /// Shows one of the shop's web pages (delivery grid, store locator, terms, FAQ, about us,
    /// privacy policy, user guide). The navigation parameter is the WebviewType; its address is
    /// the client setting of the same name.
    /// </summary>
    public class MenuWebPageViewModel : BaseViewModel
    {
        /// <summary>
        /// Turns the raw HttpResponseMessage into a ClientSettingResponse.
        /// </summary>
        protected readonly IApiResponseDeserializer ApiResponseDeserializer;
        private string _html;
        private string _title;

        public string Html
        {
            get { return _html; }
            set
            {
                _html = value;
                OnPropertyChanged(nameof(Html));
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public MenuWebPageViewModel(IApiResponseDeserializer apiResponseDeserializer)
        {
            ApiResponseDeserializer = apiResponseDeserializer;
        }

        public override async Task Initialize(object navigationData)
        {
            try
            {
                // This return is inside the try, so the finally block still hides the loading
                // indicator.
                if (!(navigationData is WebviewType webviewType))
                {
                    return;
                }
                // The title is set before the request, so the header is filled while the settings
                // load.
                Title = GetTitle(webviewType);

                var request = new ClientSettingRequest()
                {
                    action = Constants.ACTION_SETTING,
                    clientId = Constants.CLIENT_ID
                };
                HttpResponseMessage response = await ApiManager.ClientSettings(request);
                // For a non-success status there is no alert and Html stays unchanged.
                if (response.IsSuccessStatusCode)
                {
                    var settings = await ApiResponseDeserializer.GetResponseDeserialized<ClientSettingResponse>(response);
                    // A reply with isSuccess true but a null result falls to the else branch; it
                    // shows nothing unless Error is set.
                    if (settings.isSuccess && settings.result != null)
                    {
                        // The match uses the enum name, e.g. AboutUsWebViewUrl looks for a setting
                        // typed "AboutUsWebViewUrl"; when none matches, Html is set to null.
                        Html = settings.result.FirstOrDefault(o => o.type == webviewType.ToString())?.value;
                    }
                    else if (settings.Error != null)
                    {
                        await DialogService.ShowAlertAsync(settings.Error.Message, "Message", "OK");
                    }
                }
            }
            catch (Exception ex)
            {
                TrackError(ex);
            }
            finally
            {
                DialogService.HideLoading();
            }
        }

        /// <summary>
        /// Any value without a case of its own falls to the default branch, so its title is its
        /// enum name.
        /// </summary>
        private static string GetTitle(WebviewType webviewType)
        {
            switch (webviewType)
            {
                case WebviewType.DeliveryGridWebViewUrl:
                    return "Delivery Grid";
                case WebviewType.StoreLocatorWebViewUrl:
                    return "Store Locator";
                case WebviewType.TermsAndConditionsWebViewUrl:
                    return "Terms and Conditions";
                case WebviewType.FrequencyAskQuestionsWebViewUrl:
                    return "FAQ";
                case WebviewType.AboutUsWebViewUrl:
                    return "About Us";
                case WebviewType.PrivacyPolicyWebViewUrl:
                    return "Privacy Policy";
                case WebviewType.UserGuideUrl:
                    return "User Guide";
                default:
                    return webviewType.ToString();
            }
        }
    }
}
