// Stand-in for Plugin.Settings: the key/value store behind CrossSettings.Current, with the value
// types the app's Settings class reads and writes (string, bool, int, double).
namespace Plugin.Settings.Abstractions
{
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        bool GetValueOrDefault(string key, bool defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        double GetValueOrDefault(string key, double defaultValue);

        bool AddOrUpdateValue(string key, string value);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, int value);

        bool AddOrUpdateValue(string key, double value);
    }
}
