// Stand-in for UXDivers.Grial: CardView, a Grid with card look properties (nothing is drawn).
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>
    /// Children lay out as in a plain Grid; HasShadow, CornerRadius and the shadow values are only
    /// stored, while Grial's CardView paints them.
    /// </summary>
    public class CardView : Grid
    {
        public static readonly BindableProperty HasShadowProperty =
            BindableProperty.Create(nameof(HasShadow), typeof(bool), typeof(CardView), true);

        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(CardView), 0d);

        public static readonly BindableProperty ShadowOpacityProperty =
            BindableProperty.Create(nameof(ShadowOpacity), typeof(float), typeof(CardView), 1f);

        public static readonly BindableProperty ShadowSizeProperty =
            BindableProperty.Create(nameof(ShadowSize), typeof(float), typeof(CardView), 0f);

        public bool HasShadow
        {
            get => (bool)GetValue(HasShadowProperty);
            set => SetValue(HasShadowProperty, value);
        }

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public float ShadowOpacity
        {
            get => (float)GetValue(ShadowOpacityProperty);
            set => SetValue(ShadowOpacityProperty, value);
        }

        public float ShadowSize
        {
            get => (float)GetValue(ShadowSizeProperty);
            set => SetValue(ShadowSizeProperty, value);
        }
    }
}
