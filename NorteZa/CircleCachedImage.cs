/*
 * Extends the FFImageLoading CachedImage with two bindable properties, a border colour and a
 * border width, so XAML can set them through binding or styles. By default no ring is set: the
 * colour is Color.Default and the width is 0.
 */
using FFImageLoading.Forms;
using Xamarin.Forms;

namespace NorteZa
{
    /// <summary>A cached image shown as a circle, with an optional border ring.</summary>
    public class CircleCachedImage : CachedImage
    {
        public static readonly BindableProperty BorderColorProperty =
            BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CircleCachedImage), Color.Default);

        /// <summary>
        /// The default must be the double 0d. BindableProperty.Create rejects a default whose type
        /// does not match the declared type, so a plain int 0 would throw.
        /// </summary>
        public static readonly BindableProperty BorderSizeProperty =
            BindableProperty.Create(nameof(BorderSize), typeof(double), typeof(CircleCachedImage), 0d);

        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        /// <summary>Width of the border ring.</summary>
        public double BorderSize
        {
            get => (double)GetValue(BorderSizeProperty);
            set => SetValue(BorderSizeProperty, value);
        }
    }
}
