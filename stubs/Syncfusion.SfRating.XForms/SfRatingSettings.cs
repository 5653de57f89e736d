// Stand-in for Syncfusion.SfRating.XForms: fill and stroke settings of an SfRating's items.
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    public class SfRatingSettings : Element
    {
        public static readonly BindableProperty RatedFillProperty =
            BindableProperty.Create(nameof(RatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty UnRatedFillProperty =
            BindableProperty.Create(nameof(UnRatedFill), typeof(Color), typeof(SfRatingSettings), Color.Default);

        public static readonly BindableProperty RatedStrokeWidthProperty =
            BindableProperty.Create(nameof(RatedStrokeWidth), typeof(double), typeof(SfRatingSettings), 1d);

        public static readonly BindableProperty UnRatedStrokeWidthProperty =
            BindableProperty.Create(nameof(UnRatedStrokeWidth), typeof(double), typeof(SfRatingSettings), 1d);

        public Color RatedFill
        {
            get => (Color)GetValue(RatedFillProperty);
            set => SetValue(RatedFillProperty, value);
        }

        public Color UnRatedFill
        {
            get => (Color)GetValue(UnRatedFillProperty);
            set => SetValue(UnRatedFillProperty, value);
        }

        public double RatedStrokeWidth
        {
            get => (double)GetValue(RatedStrokeWidthProperty);
            set => SetValue(RatedStrokeWidthProperty, value);
        }

        public double UnRatedStrokeWidth
        {
            get => (double)GetValue(UnRatedStrokeWidthProperty);
            set => SetValue(UnRatedStrokeWidthProperty, value);
        }
    }
}
