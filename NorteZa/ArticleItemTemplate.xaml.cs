/*
 * Code-behind for a ContentView whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa {
	public partial class ArticleItemTemplate : ContentView {
		public ArticleItemTemplate ()
		{
			// Builds the XAML content; named elements are unset until this runs.
			InitializeComponent ();
		}
	}
}
