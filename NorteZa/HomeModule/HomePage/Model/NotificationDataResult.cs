using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorteZa.HomeModule.HomePage.Model
{
    /// <summary>
    /// One notification of the shopper's list, also the navigation data of the notification
    /// detail page and the item of the notification action popup. A notification may link to a
    /// web page (isExternalPage with RedirectUrl) or to a product search inside the app
    /// (carouselDataResponse.InternalPageDetails).
    /// </summary>
    public class NotificationDataResult
    {
        [JsonProperty("notificationCategory")]
        public string notificationCategory { get; set; }

        [JsonProperty("notificationHeader")]
        public string notificationHeader { get; set; }

        [JsonProperty("notificationIcon")]
        public string notificationIcon { get; set; }

        [JsonProperty("message")]
        public string message { get; set; }

        [JsonProperty("imageUrl")]
        public string ImageUrl { get; set; }

        /// <summary>
        /// Shown as sent, so the server formats it.
        /// </summary>
        [JsonProperty("date")]
        public string date { get; set; }

        [JsonProperty("redirectUrl")]
        public string RedirectUrl { get; set; }

        [JsonProperty("isExternalPage")]
        public bool isExternalPage { get; set; }

        [JsonProperty("carouselDataResponse")]
        public CarouselDataModel carouselDataResponse { get; set; }

        /// <summary>
        /// Set by the list once the notification has been read; the list greys read rows out.
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get; set; }

        /// <summary>
        /// Colour of the header text in the list and on the detail page.
        /// </summary>
        [JsonIgnore]
        public Color headerColor { get; set; }

        /// <summary>
        /// Where an in-app notification leads.
        /// </summary>
        public class CarouselDataModel
        {
            [JsonProperty("internalPageDetails")]
            public InternalPageDetailsModel InternalPageDetails { get; set; }
        }

        /// <summary>
        /// The in-app page to open and the call that fills it.
        /// </summary>
        public class InternalPageDetailsModel
        {
            [JsonProperty("api")]
            public InternalPageApiModel Api { get; set; }
        }

        /// <summary>
        /// The search to run for the page; its parameters are handed to the item search page.
        /// </summary>
        public class InternalPageApiModel
        {
            [JsonProperty("request")]
            public SearchRequestModel Request { get; set; }
        }
    }
}
