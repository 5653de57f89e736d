/*
 * Backs the notification detail screen. Initialize receives a NotificationDataResult as navigation
 * data, keeps it in SelectProperty and copies its fields into bindable properties whose setters
 * raise property-changed events under their own names. It also uses RedirectUrl and isExternalPage
 * to decide whether the visit button shows and which link icon it carries. The visit command reads
 * SelectProperty later, so it acts only after Initialize has stored a notification. It then either
 * opens RedirectUrl in the system browser or navigates to the item search page with a carousel
 * search.
 */
using NorteZa.Helpers.DIBaseViewModel;
using NorteZa.Helpers.Settings;
using NorteZa.HomeModule.HomePage.Model;
using NorteZa.HomeModule.ItemSearchPage.ViewModel;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorteZa.UserModule.Notification.ViewModel
{
    public class NotificationDetailPageViewModel : BaseViewModel
    {
        #region properties
        private string title1;
        private string imageUrl;
        private string message1;
        private string notificationIcon1;
        private string notificationHeader1;
        private string date1;
        private bool isDisplayVisitButton;
        private string iconName;
        /// <summary>
        /// Takes the shared thumbnail setting when the instance is built, so DefaultImage already
        /// has a value before Initialize runs.
        /// </summary>
        private string defaultImage = Settings.defaultItemThumbnail;
        /// <summary>
        /// Declared with new, so it hides a member of the same name in BaseViewModel; bindings to
        /// "title" on this type reach this property and its change event.
        /// </summary>
        public new string title
        {
            get { return title1; }
            set
            {
                title1 = value;
                OnPropertyChanged("title");
            }
        }
        public string ImageUrl
        {
            get { return imageUrl; }
            set
            {
                imageUrl = value;
                OnPropertyChanged("ImageUrl");
            }
        }
        public string message
        {
            get { return message1; }
            set
            {
                message1 = value;
                OnPropertyChanged("message");
            }
        }
        public string notificationIcon
        {
            get { return notificationIcon1; }
            set
            {
                notificationIcon1 = value;
                OnPropertyChanged("notificationIcon");
            }
        }
        public string notificationHeader
        {
            get { return notificationHeader1; }
            set
            {
                notificationHeader1 = value;
                OnPropertyChanged("notificationHeader");
            }
        }
        public string date
        {
            get { return date1; }
            set
            {
                date1 = value;
                OnPropertyChanged("date");
            }
        }
        public bool IsDisplayVisitButton
        {
            get { return isDisplayVisitButton; }
            set
            {
                isDisplayVisitButton = value;
                OnPropertyChanged("IsDisplayVisitButton");
            }
        }
        public string IconName
        {
            get { return iconName; }
            set
            {
                iconName = value;
                OnPropertyChanged("IconName");
            }
        }
        public string DefaultImage
        {
            get { return defaultImage; }
            set
            {
                defaultImage = value;
                OnPropertyChanged("DefaultImage");
            }
        }
        /// <summary>
        /// Holds the whole notification for the visit command; its setter raises no change event,
        /// so bindings to it do not refresh.
        /// </summary>
        public NotificationDataResult SelectProperty
        {
            get;
            set;
        }
        public ICommand clickVisitCommand
        {
            get;
            set;
        }
        #endregion

        #region constructor
        public NotificationDetailPageViewModel()
        {
            clickVisitCommand = new Command(async () =>await clickVisitAsync());
        }
        #endregion

        #region functionality methods
        async Task clickVisitAsync()
        {
            
            // External notifications open the browser only when RedirectUrl is non-empty, and
            // internal ones navigate only when InternalPageDetails is present; any other case, or
            // no stored notification, leaves the command with no effect.
            if(SelectProperty!=null)
            {
                if(SelectProperty.isExternalPage)
                {
                    if(!string.IsNullOrEmpty(SelectProperty.RedirectUrl))
                    {
                        // The Uri constructor throws if RedirectUrl is not an absolute URI.
                        await OpenBrowser(new Uri(SelectProperty.RedirectUrl));
                    }
                }
                else if(SelectProperty.carouselDataResponse.InternalPageDetails!=null)
                {
                    // The null-conditional chain passes null parameters when Api or Request is
                    // missing, and the search always runs as a carousel search.
                    SearchNavigationParams data = new SearchNavigationParams(SelectProperty.carouselDataResponse.InternalPageDetails.Api?.Request?.parameters, SearchType.CarousalSearch);
                    await NavigationService.NavigateToAsync<ItemSearchPageViewModel>(data);
                }
            }
        }
        public async Task OpenBrowser(Uri uri)
        {
            await Browser.OpenAsync(uri, BrowserLaunchMode.SystemPreferred);
        }
        #endregion

        #region navigation override methods
        public override async Task Initialize(object navigationData)
        {
            // A direct cast: other types throw InvalidCastException, while null passes the cast
            // and is skipped below, leaving every property unchanged.
            NotificationDataResult data = (NotificationDataResult)navigationData;
            if(data!=null)
            {
                SelectProperty = data;
                title = data.notificationCategory;
                ImageUrl = data.ImageUrl;
                message = data.message;
                notificationIcon = data.notificationIcon;
                notificationHeader = data.notificationHeader;
                date = data.date;
                // The button shows whenever RedirectUrl is non-empty, even for internal pages,
                // whose visit action uses InternalPageDetails instead of the URL.
                IsDisplayVisitButton = string.IsNullOrEmpty(data.RedirectUrl) ? false : true;
                // IconName changes only when there is a link; without one it keeps its previous
                // value, which is null on a new instance.
                if(!string.IsNullOrEmpty(data.RedirectUrl))
                {
                    if(data.isExternalPage)
                    {
                        IconName = "external_link.png";
                    }
                    else
                    {
                        IconName = "internal_link.png";
                    }
                }
            }
        }
        #endregion
    }
}
