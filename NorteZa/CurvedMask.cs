using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>A curved band in MaskColor that rounds off the bottom of a header.</summary>
    public class CurvedMask : View
    {
        public static readonly BindableProperty MaskColorProperty =
            BindableProperty.Create(nameof(MaskColor), typeof(Color), typeof(CurvedMask), Color.Default);

        public Color MaskColor
        {
            get => (Color)GetValue(MaskColorProperty);
            set => SetValue(MaskColorProperty, value);
        }
    }
}
