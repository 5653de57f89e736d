// Stand-in for UXDivers.Grial: enums named by the app's XAML and code.
using System;

namespace UXDivers.Grial
{
    /// <summary>iOS safe-area edges; XAML writes them as "Left,Right", "Top,Bottom" or "All".</summary>
    [Flags]
    public enum IOSSafeArea
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
        All = Left | Top | Right | Bottom
    }

    /// <summary>Border shape of entries and editors (theme resources use RoundRect).</summary>
    public enum BorderStyle
    {
        RoundRect
    }

    /// <summary>How a RadialGradient reads its Radius.</summary>
    public enum RadiusType
    {
        Absolute
    }
}
