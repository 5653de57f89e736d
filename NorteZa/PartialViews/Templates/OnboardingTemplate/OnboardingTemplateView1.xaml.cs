/*
 * Builds an onboarding content view whose grid spacing, top margin and text sizes are picked once,
 * at construction, from the device height.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.PartialViews.Templates.OnboardingTemplate
{
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class OnboardingTemplateView1 : ContentView
    {
	    public OnboardingTemplateView1()
        {


            // Runs first because MainGrid, Title and Description only exist once the XAML is
            // loaded.
            InitializeComponent();

           

            // Heights above 700 get roomier spacing and larger fonts; exactly 700 falls to the
            // compact branch.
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
