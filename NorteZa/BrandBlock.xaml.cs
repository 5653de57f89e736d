/*
 * A Xamarin.Forms content view whose contents come from its paired XAML.
 */
using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Net.Http;
#pragma warning disable
namespace NorteZa
{
	public partial class BrandBlock : ContentView
	{
		public BrandBlock()
		{
			// Loads the XAML-declared children into this view.
			InitializeComponent();
		}
	}
}
