/*
 * Holds the display switches of one dashboard cell as bindable properties, so a page can set or
 * bind them per cell. Each CLR property only wraps GetValue and SetValue on its static field, and
 * the values are kept per instance.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorteZa
{
    /// <summary>
    /// One cell of the dashboards: a category's icon and name, over its colour, its image or an
    /// icon circle, as the Show* switches say.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardItemTemplate : ContentView
    {
        /// <summary>
        /// Registered under the wrapper's own name through nameof, so bindings and XAML that use
        /// ShowBackgroundImage find it. It defaults to false.
        /// </summary>
        public static readonly BindableProperty ShowBackgroundImageProperty =
            BindableProperty.Create(nameof(ShowBackgroundImage), typeof(bool), typeof(DashboardItemTemplate), false);

        public static readonly BindableProperty ShowBackgroundColorProperty =
            BindableProperty.Create(nameof(ShowBackgroundColor), typeof(bool), typeof(DashboardItemTemplate), false);

        /// <summary>
        /// The name keeps its lower-case "icon", and nameof keeps the registered name identical to
        /// it. Markup must therefore spell it ShowiconColoredCircleBackground exactly.
        /// </summary>
        public static readonly BindableProperty ShowiconColoredCircleBackgroundProperty =
            BindableProperty.Create(nameof(ShowiconColoredCircleBackground), typeof(bool), typeof(DashboardItemTemplate), false);

        /// <summary>
        /// Color.Default leaves the text colour to the platform until a page sets one.
        /// </summary>
        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(DashboardItemTemplate), Color.Default);

        public DashboardItemTemplate()
        {
            // Loads the compiled XAML of the template. It must run before any named element of the
            // template is touched.
            InitializeComponent();
        }

        public bool ShowBackgroundImage
        {
            get => (bool)GetValue(ShowBackgroundImageProperty);
            set => SetValue(ShowBackgroundImageProperty, value);
        }

        public bool ShowBackgroundColor
        {
            get => (bool)GetValue(ShowBackgroundColorProperty);
            set => SetValue(ShowBackgroundColorProperty, value);
        }

        public bool ShowiconColoredCircleBackground
        {
            get => (bool)GetValue(ShowiconColoredCircleBackgroundProperty);
            set => SetValue(ShowiconColoredCircleBackgroundProperty, value);
        }

        public Color TextColor
        {
            get => (Color)GetValue(TextColorProperty);
            set => SetValue(TextColorProperty, value);
        }
    }
}
