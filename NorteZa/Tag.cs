using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>A short caption on a rounded background (the FLOW mark of SamplesListItemTemplate).</summary>
    public class Tag : Label
    {
        public static readonly BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(double), typeof(Tag), 0d);

        public double CornerRadius
        {
            get => (double)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }
    }
}
