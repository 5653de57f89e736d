/*
 * Same list-to-detail navigation as the plain list page, but gives the view model a name built
 * from the page.
 */
using System;
using Xamarin.Forms;

namespace NorteZa
{
	public partial class ArticlesListVariantPage : ContentPage
	{
		public ArticlesListVariantPage ()
		{
			InitializeComponent ();
			// For this class the argument is "ArticlesListVariantPage.xaml", built from the
			// runtime type's name.
			BindingContext = new ArticlesListViewModel(GetType().Name + ".xaml");
		}

		async void OnItemTapped(object sender, System.EventArgs e)
		{
			var selectedItem = (sender as ListView).SelectedItem as ArticleData;
			var detailPage = new ArticleDetailPage(selectedItem);
			await Navigation.PushAsync(detailPage);

		}

	}
}
