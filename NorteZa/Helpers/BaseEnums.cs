/*
 * Helper enums whose Description attributes repeat each member's name. Inside NorteZa.Helpers
 * these local types take precedence over the Xamarin.Forms FontAttributes brought in by the using
 * directive.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace NorteZa.Helpers
{
    public enum FontAttributes
    {
        [Description("Italic")]
        Italic,
        [Description("Bold")]
        Bold,
        [Description("BoldItalic")]
        BoldItalic,
        [Description("Normal")]
        Normal
    }

    public enum HorizontalAlignment
    {
        [Description("Left")]
        Left,
        [Description("Center")]
        Center
    }
}
