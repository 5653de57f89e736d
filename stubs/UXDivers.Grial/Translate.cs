// Stand-in for UXDivers.Grial: the {grial:Translate Key} markup extension.
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace UXDivers.Grial
{
    /// <summary>
    /// Looks Key up as a string in the application's resources and falls back to the key itself
    /// (no translation table ships with this stand-in). Converter, when set, is applied to the text.
    /// Named Translate rather than TranslateExtension so code that imports both this namespace and
    /// the app's own TranslateExtension stays unambiguous; XAML finds it either way.
    /// </summary>
    [ContentProperty(nameof(Key))]
    public class Translate : IMarkupExtension<string>
    {
        public string Key { get; set; }

        public IValueConverter Converter { get; set; }

        public string ProvideValue(IServiceProvider serviceProvider)
        {
            object text = Key;
            var resources = Application.Current?.Resources;
            if (Key != null && resources != null && resources.TryGetValue(Key, out var found) && found is string)
            {
                text = found;
            }
            if (Converter != null)
            {
                text = Converter.Convert(text, typeof(string), null, CultureInfo.CurrentUICulture);
            }
            return text?.ToString();
        }

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}
