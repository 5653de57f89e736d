  /*
   * Code-behind for a XAML content view that only loads its markup.
   */
  using Xamarin.Forms;

namespace NorteZa
{
    public partial class ArticlesBrowserHeaderItemTemplate : ContentView
    {
	    public ArticlesBrowserHeaderItemTemplate()
	    {
		    // Builds the child elements declared in the paired XAML.
		    InitializeComponent();
	    }
    }
}
