// Missing app control (NorteZa.Controls.CustomEntry), written from its XAML users (SaveCartPopup,
// LiquorAgeVerification): an Entry that can ask for rounded corners. Nothing is drawn here.
using Xamarin.Forms;

namespace NorteZa.Controls
{
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty IsCurvedCornersEnabledProperty =
            BindableProperty.Create(nameof(IsCurvedCornersEnabled), typeof(bool), typeof(CustomEntry), false);

        public bool IsCurvedCornersEnabled
        {
            get { return (bool)GetValue(IsCurvedCornersEnabledProperty); }
            set { SetValue(IsCurvedCornersEnabledProperty, value); }
        }
    }
}
