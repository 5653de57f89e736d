/*
 * Page that binds an article list view model and, on item tap, pushes a detail page for the
 * selected article.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlesClassicViewPage : ContentPage
    {
        public ArticlesClassicViewPage()
        {
            InitializeComponent();
            // The view model receives this page's type name plus ".xaml", here
            // "ArticlesClassicViewPage.xaml".
            BindingContext = new ArticlesListViewModel($"{GetType().Name}.xaml");
        }
        async void OnItemTapped(object sender, EventArgs e)
        {
            var selectedItem = (ListView)sender;
            // The "as" cast passes null to the detail page when the selection is not an
            // ArticleData.
            var detailsPage = new ArticleDetailPage(selectedItem.SelectedItem as ArticleData);
            await Navigation.PushAsync(detailsPage);
        }
    }
}
