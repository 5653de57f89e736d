/*
 * A Xamarin.Forms content view whose layout is defined in its paired XAML.
 */
using Xamarin.Forms.Xaml;
namespace NorteZa
{
	public partial class ChatRightMessageItemTemplate : Xamarin.Forms.ContentView
	{
		public ChatRightMessageItemTemplate()
		{
			// Builds the elements declared in the XAML before the view is used.
			InitializeComponent();
		}
	}
}
