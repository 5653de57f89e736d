// Stand-in for UXDivers.Grial: GrialNavigationBar, a page-top bar view that only keeps its settings.
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// Both flags are only stored; the bar takes no colour or gradient from the navigation page
    /// here.
    /// </summary>
    public class GrialNavigationBar : View
    {
        public static readonly BindableProperty UseNavigationPageBarBackgroundColorProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundColor), typeof(bool), typeof(GrialNavigationBar), false);

        public static readonly BindableProperty UseNavigationPageBarBackgroundGradientProperty =
            BindableProperty.Create(nameof(UseNavigationPageBarBackgroundGradient), typeof(bool), typeof(GrialNavigationBar), false);

        public bool UseNavigationPageBarBackgroundColor
        {
            get => (bool)GetValue(UseNavigationPageBarBackgroundColorProperty);
            set => SetValue(UseNavigationPageBarBackgroundColorProperty, value);
        }

        public bool UseNavigationPageBarBackgroundGradient
        {
            get => (bool)GetValue(UseNavigationPageBarBackgroundGradientProperty);
            set => SetValue(UseNavigationPageBarBackgroundGradientProperty, value);
        }
    }
}
