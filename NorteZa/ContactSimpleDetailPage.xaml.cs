using System;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactSimpleDetailPage : ContentPage
	{
		public ContactSimpleDetailPage()
		{
			InitializeComponent();

			// Each page instance gets its own new view model, so the bindings declared in the XAML
			// resolve against it.
			BindingContext = new ContactSimpleDetailViewModel();
		}

		async void OnEdit(object sender, EventArgs e)
		{
            await Task.CompletedTask;

       }

        async void OnClose(object sender, EventArgs e)
        {
			// Removes the topmost modal page, so this page must have been shown with a modal push.
			await Navigation.PopModalAsync();
        }

    }
}
