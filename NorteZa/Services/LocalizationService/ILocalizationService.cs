/*
 * Localization contract for page flow direction, resource lookup of translated text, and reading
 * or setting the current language and culture.
 */
using Xamarin.Forms;

namespace NorteZa.Services.LocalizationService
{
    public interface ILocalizationService
    {
        FlowDirection GetPageFlowDirection();
        string GetTranslationFromResource(string text);
        string GetCurrentLanguage();
        void SetAppResourceCulture(string selectedLanguage);
        string GetCurrentLanguageDisplay();
    }
}
