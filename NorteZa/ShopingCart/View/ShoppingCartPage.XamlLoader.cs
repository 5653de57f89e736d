using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.ShopingCart.View
{
	public partial class ShoppingCartPage : ContentPage
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
		private ContentPage currentPage;

		private void __InitComponentRuntime()
		{
			this.LoadFromXaml(typeof(ShoppingCartPage));
			currentPage = this.FindByName<ContentPage>("currentPage");
		}
	}
}
