/*
 * Page that builds its compiled XAML layout and closes itself via the modal navigation stack.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace NorteZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SimpleSignUpPage : ContentPage
	{
		public SimpleSignUpPage()
		{
			InitializeComponent();
		}
		async void OnCloseButtonClicked(object sender, EventArgs args)
		{
			// Removes the topmost modal page, so this page should have been pushed modally.
			await Navigation.PopModalAsync();
		}
	}
}
