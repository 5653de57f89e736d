using NorteZa.Resx;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace NorteZa.Services.LocalizationService
{
    /// <summary>
    /// Serves the strings of Resx/AppResources in the app's chosen language. Languages are named
    /// by codes such as "Lan_En"; SetAppResourceCulture switches AppResources.Culture, which every
    /// later lookup (and the generated AppResources properties) uses.
    /// </summary>
    public class LocalizationService : ILocalizationService
    {
        public const string English = "Lan_En";
        public const string Sinhala = "Lan_Si";
        public const string Tamil = "Lan_Ta";

        /// <summary>
        /// Language code, culture name and the name shown to the user.
        /// </summary>
        static readonly Dictionary<string, (string Culture, string Display)> Languages =
            new Dictionary<string, (string Culture, string Display)>
            {
                { English, ("en", "English") },
                { Sinhala, ("si", "Sinhala") },
                { Tamil, ("ta", "Tamil") }
            };

        string currentLanguage = English;

        /// <summary>
        /// Right to left only for a right-to-left culture; none of the app's languages is.
        /// </summary>
        public FlowDirection GetPageFlowDirection()
        {
            var culture = AppResources.Culture ?? CultureInfo.CurrentUICulture;
            return culture.TextInfo.IsRightToLeft ? FlowDirection.RightToLeft : FlowDirection.LeftToRight;
        }

        /// <summary>
        /// The resource text for the key, falling back to the neutral (English) resources when the
        /// chosen language lacks it; null for a blank or unknown key.
        /// </summary>
        public string GetTranslationFromResource(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return null;
            }
            return AppResources.ResourceManager.GetString(text, AppResources.Culture);
        }

        public string GetCurrentLanguage()
        {
            return currentLanguage;
        }

        /// <summary>
        /// Takes a language code ("Lan_En", "Lan_Si", "Lan_Ta"); an unknown or blank code selects
        /// English. Where the machine has no data for the culture, the neutral (English) resources
        /// are used.
        /// </summary>
        public void SetAppResourceCulture(string selectedLanguage)
        {
            currentLanguage = selectedLanguage != null && Languages.ContainsKey(selectedLanguage) ? selectedLanguage : English;
            try
            {
                AppResources.Culture = new CultureInfo(Languages[currentLanguage].Culture);
            }
            catch (CultureNotFoundException)
            {
                AppResources.Culture = CultureInfo.InvariantCulture;
            }
        }

        public string GetCurrentLanguageDisplay()
        {
            return Languages[currentLanguage].Display;
        }
    }
}
