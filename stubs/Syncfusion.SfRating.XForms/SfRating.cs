// Stand-in for Syncfusion.SfRating.XForms: a star rating that keeps its value and settings.
// Nothing is drawn.
using Xamarin.Forms;

namespace Syncfusion.SfRating.XForms
{
    /// <summary>
    /// Value changes only when code or a binding sets it; in Syncfusion's control tapping a star
    /// sets Value, which the two-way binding then carries back.
    /// </summary>
    public class SfRating : View
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay);

        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfRating), 50d);

        public static readonly BindableProperty RatingSettingsProperty =
            BindableProperty.Create(nameof(RatingSettings), typeof(SfRatingSettings), typeof(SfRating), null,
                propertyChanged: OnRatingSettingsChanged);

        public double Value
        {
            get => (double)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public double ItemSize
        {
            get => (double)GetValue(ItemSizeProperty);
            set => SetValue(ItemSizeProperty, value);
        }

        public SfRatingSettings RatingSettings
        {
            get => (SfRatingSettings)GetValue(RatingSettingsProperty);
            set => SetValue(RatingSettingsProperty, value);
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            if (RatingSettings != null)
            {
                SetInheritedBindingContext(RatingSettings, BindingContext);
            }
        }

        // The settings join the element tree so their DynamicResource colours resolve.
        private static void OnRatingSettingsChanged(BindableObject bindable, object oldValue, object newValue)
        {
            if (oldValue is SfRatingSettings oldSettings)
            {
                oldSettings.Parent = null;
            }
            if (newValue is SfRatingSettings newSettings)
            {
                newSettings.Parent = (Element)bindable;
            }
        }
    }
}
