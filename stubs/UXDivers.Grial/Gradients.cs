// Stand-in for UXDivers.Grial: gradient descriptions used as resources and by Effects.BackgroundGradient.
using System.Collections.Generic;
using Xamarin.Forms;

namespace UXDivers.Grial
{
    /// <summary>Base of the gradients: an ordered list of colour stops.</summary>
    public abstract class Gradient
    {
        public IList<GradientColor> Colors { get; } = new List<GradientColor>();
    }

    [ContentProperty(nameof(Colors))]
    public class LinearGradient : Gradient
    {
        /// <summary>Direction in degrees.</summary>
        public double Angle { get; set; }
    }

    [ContentProperty(nameof(Colors))]
    public class RadialGradient : Gradient
    {
        public double Radius { get; set; }

        public RadiusType RadiusType { get; set; }

        public double CenterX { get; set; } = 0.5;

        public double CenterY { get; set; } = 0.5;
    }

    /// <summary>One colour stop; Position runs from 0 to 1.</summary>
    public class GradientColor
    {
        public Color Color { get; set; }

        public double Position { get; set; }

        public double Opacity { get; set; } = 1d;
    }
}
