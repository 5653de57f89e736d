using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.HomeModule.DonationCardPage
{
    public partial class DonationPage : ContentPage
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        #pragma warning disable 649
        private ContentPage currentPage;
        #pragma warning restore 649

		private void __InitComponentRuntime ()
		{
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml (this, typeof(global::NorteZa.HomeModule.DonationCardPage.DonationPage));
			currentPage = this.FindByName<global::Xamarin.Forms.ContentPage> ("currentPage");
		}
	}
}
