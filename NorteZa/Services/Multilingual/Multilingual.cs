using NorteZa.Resx;

namespace NorteZa.Services.Multilingual
{
    /// <summary>
    /// Looks a text up by key in the app's string resources; a key with no entry comes back as
    /// itself.
    /// </summary>
    public static class Multilingual
    {
        public static string FromResources(string key)
        {
            return AppResources.ResourceManager.GetString(key, AppResources.Culture) ?? key;
        }
    }
}
