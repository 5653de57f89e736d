// Stand-in for SkiaSharp.Views.Forms (color extension methods): Xamarin.Forms colors to SkiaSharp.
using System;
using Xamarin.Forms;

namespace SkiaSharp.Views.Forms
{
    public static class SKFormsColorExtensions
    {
        /// <summary>Scales each 0..1 component to 0..255; Color.Default (all -1) becomes transparent black.</summary>
        public static SKColor ToSKColor(this Color color)
        {
            return new SKColor(ToByte(color.R), ToByte(color.G), ToByte(color.B), ToByte(color.A));
        }

        private static byte ToByte(double component)
        {
            return (byte)Math.Round(Math.Min(Math.Max(component, 0.0), 1.0) * 255.0);
        }
    }
}
