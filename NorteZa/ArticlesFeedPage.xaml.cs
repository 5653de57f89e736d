/*
 * Shows an article feed bound to a list view model, and pushes a detail page for whichever article
 * the user taps.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    public partial class ArticlesFeedPage : ContentPage
    {
        public ArticlesFeedPage()
        {
            InitializeComponent();
            // The view model gets the runtime type's name plus ".xaml", here
            // "ArticlesFeedPage.xaml".
            BindingContext = new ArticlesListViewModel($"{GetType().Name}.xaml");
        }

        private async void OnItemTapped(object sender, EventArgs e)
        {
            var itemDetailPage = new ArticleDetailPage((sender as ListView).SelectedItem as ArticleData);
            await Navigation.PushAsync(itemDetailPage);
        }
    }
}
