/*
 * Onboarding content view that sets its grid spacing, top margin and text sizes from the device
 * height, read once when the view is built.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Templates.OnboardingTemplate
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OnboardingTemplateView2 : ContentView
    {
        public OnboardingTemplateView2()
        {
            // Must run before the adjustments below, since it creates MainGrid, Title and
            // Description.
            InitializeComponent();

            // The comparison is strict, so a height of exactly 700 gets the compact layout.
            if (App.DeviceHeight > 700)
            {
                MainGrid.RowSpacing = 30;
                MainGrid.Margin = new Thickness(0, 50, 0, 0);
                Title.FontSize = 24;
                Description.FontSize = 16;
            }
            else
            {
                MainGrid.RowSpacing = 10;
                MainGrid.Margin = new Thickness(0, 10, 0, 0);
                Title.FontSize = 20;
                Description.FontSize = 13;
            }
        }
    }
}
