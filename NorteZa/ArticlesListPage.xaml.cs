/*
 * Lists articles from an ArticlesListViewModel and pushes a detail page for the tapped article.
 */
using System;
using Xamarin.Forms;

namespace NorteZa
{
	public partial class ArticlesListPage : ContentPage
	{
		public ArticlesListPage ()
		{
			InitializeComponent ();
			BindingContext = new ArticlesListViewModel();
		}

		async void OnItemTapped(object sender, System.EventArgs e)
		{
			// Reads the tapped article from the list's current selection.
			var selectedItem = (sender as ListView).SelectedItem as ArticleData;
			var detailPage = new ArticleDetailPage(selectedItem);
			await Navigation.PushAsync(detailPage);

		}

	}
}
