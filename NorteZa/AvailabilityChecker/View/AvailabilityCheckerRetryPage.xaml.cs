using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa.AvailabilityChecker.View
{
    /// <summary>
    /// Shown when an availability check failed: retry or go home.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AvailabilityCheckerRetryPage : ContentPage
    {
        public AvailabilityCheckerRetryPage()
        {
            InitializeComponent();
        }
    }
}
