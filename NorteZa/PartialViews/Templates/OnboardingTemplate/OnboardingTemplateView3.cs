/*
 * Loads the view's compiled XAML, then sets grid spacing, top margin and font sizes by screen
 * height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Templates.OnboardingTemplate
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class OnboardingTemplateView3 : ContentView
	{
		public OnboardingTemplateView3 ()
		{
			// Must run first, because it creates MainGrid, Title and Description.
			InitializeComponent ();
			// A height of exactly 700 gets the compact values.
			if (App.DeviceHeight > 700) {
				MainGrid.RowSpacing = 30;
				MainGrid.Margin = new Thickness (0, 50, 0, 0);
				Title.FontSize = 24;
				Description.FontSize = 16;
			} else {
				MainGrid.RowSpacing = 10;
				MainGrid.Margin = new Thickness (0, 10, 0, 0);
				Title.FontSize = 20;
				Description.FontSize = 13;
			}
		}
	}
}
