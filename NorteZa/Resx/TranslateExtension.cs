/*
 * Supplies XAML markup extensions that turn a resource key in Text into display text by resolving
 * ILocalizationService from Locator on every ProvideValue call. The three differ only in
 * post-processing and in what happens when no translation exists: the plain one throws, the
 * title-case one falls back to the key, and the upper-case one falls back to the key upper-cased.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System;
using System.Linq;
using System.Resources;

using NorteZa.Services.LocalizationService;
using NorteZa.Utills;
using NorteZa.Utills.DependencyInjection;

namespace NorteZa.Resx
{
    [ContentProperty(nameof(Text))]
    public class TranslateExtension : IMarkupExtension
    {
        public string Text { get; set; }

		public TranslateExtension()
		{
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var translation = Locator.Instance.Resolve<ILocalizationService>().GetTranslationFromResource(this.Text);
            // Only null counts as missing; an empty or whitespace translation is returned as is.
            if (translation == null)
            {
                throw new ArgumentException(string.Format("Key '{0}' was not found in resources.", this.Text), "Text");
            }

            return translation;
        }
    }

    [ContentProperty(nameof(Text))]
    public class TranslateToTitleCaseExtension : IMarkupExtension
    {
        public string Text { get; set; }

		public TranslateToTitleCaseExtension()
		{
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var textInfo = CultureInfo.CurrentCulture.TextInfo;
            var translation = Locator.Instance.Resolve<ILocalizationService>().GetTranslationFromResource(this.Text);
            // Translations whose upper-case form is listed in Constants.TitleCaseWordsToConclude
            // bypass title casing and come back fully upper-case.
            if (translation != null && Constants.TitleCaseWordsToConclude.Contains(translation.ToUpper()))
            {
                return translation.ToUpper();
            }
            else if (!string.IsNullOrWhiteSpace(translation))
            {
                // Lower-casing first matters because ToTitleCase leaves all-caps words unchanged:
                // "HELLO WORLD" would stay as is, while "hello world" becomes "Hello World".
                return textInfo.ToTitleCase(translation.ToLower());
            }
            else
            {
                return textInfo.ToTitleCase(this.Text.ToLower());
            }
        }
    }

    [ContentProperty(nameof(Text))]
    public class TranslateToUpperExtension : IMarkupExtension
    {
        public string Text { get; set; }

		public TranslateToUpperExtension()
		{
        }

        public object ProvideValue(IServiceProvider serviceProvider)
        {
            var textInfo = CultureInfo.CurrentCulture.TextInfo;
            var translation = Locator.Instance.Resolve<ILocalizationService>().GetTranslationFromResource(this.Text);
            if (!string.IsNullOrWhiteSpace(translation))
            {
                return translation.ToUpper();
            }
            else
            {
                // The null-conditional call returns null when Text is unset instead of throwing.
                return this.Text?.ToUpper();
            }
        }
    }    
}
