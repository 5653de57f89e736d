using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>
    /// The UI kit's root page (App.GetMainPage): a menu of the sample groups beside a navigation
    /// page.
    /// </summary>
    public class RootMasterDetailPage : MasterDetailPage
    {
        public RootMasterDetailPage()
        {
            Master = new ContentPage
            {
                Title = "Menu",
                Content = new ListView
                {
                    ItemsSource = SamplesCatalog.SampleGroups,
                    ItemTemplate = new DataTemplate(() => new ViewCell { View = new MainMenuItemTemplate() })
                }
            };
            Detail = new NavigationPage(new ContentPage { Title = "NorteZa" });
        }
    }
}
