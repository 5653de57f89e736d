// Stand-in for Plugin.Settings: settings kept in a JSON file, read on first use and written on
// every change. The file is <LocalApplicationData>/NorteZa/settings.json unless the environment
// variable NORTEZA_SETTINGS_FILE names another; when that variable changes, the new file is read.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    /// <summary>
    /// Values live in one JSON file shared by every platform, while the library keeps them in each
    /// platform's own preference store, such as SharedPreferences on Android or NSUserDefaults on
    /// iOS.
    /// </summary>
    public class SettingsImplementation : ISettings
    {
        public const string FileVariable = "NORTEZA_SETTINGS_FILE";

        private readonly object sync = new object();
        private JObject values;
        private string loadedPath;

        /// <summary>The file the settings are read from and written to.</summary>
        public static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable(FileVariable);
                if (!string.IsNullOrWhiteSpace(path))
                {
                    return Path.GetFullPath(path);
                }
                string root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                if (string.IsNullOrEmpty(root))
                {
                    root = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share");
                }
                return Path.Combine(root, "NorteZa", "settings.json");
            }
        }

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue);

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue);

        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue);

        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue);

        public bool AddOrUpdateValue(string key, string value) => Set(key, value == null ? JValue.CreateNull() : new JValue(value));

        public bool AddOrUpdateValue(string key, bool value) => Set(key, new JValue(value));

        public bool AddOrUpdateValue(string key, int value) => Set(key, new JValue(value));

        public bool AddOrUpdateValue(string key, double value) => Set(key, new JValue(value));

        private T Get<T>(string key, T defaultValue)
        {
            CheckKey(key);
            lock (sync)
            {
                JToken token = Load()[key];
                if (token == null || token.Type == JTokenType.Null)
                {
                    return defaultValue;
                }
                try
                {
                    return token.ToObject<T>();
                }
                catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException || ex is JsonException || ex is ArgumentException)
                {
                    // A value stored with another type reads as the default.
                    return defaultValue;
                }
            }
        }

        /// <summary>Stores the value and writes the file; returns whether the stored value changed.</summary>
        private bool Set(string key, JValue value)
        {
            CheckKey(key);
            lock (sync)
            {
                JObject current = Load();
                if (JToken.DeepEquals(current[key], value))
                {
                    return false;
                }
                current[key] = value;
                Save(current);
                return true;
            }
        }

        private JObject Load()
        {
            string path = FilePath;
            if (values != null && path == loadedPath)
            {
                return values;
            }
            values = new JObject();
            loadedPath = path;
            if (File.Exists(path))
            {
                string text = File.ReadAllText(path);
                try
                {
                    if (!string.IsNullOrWhiteSpace(text))
                    {
                        values = JObject.Parse(text);
                    }
                }
                catch (JsonException ex)
                {
                    // An unreadable file starts over empty; it is replaced on the next change.
                    Console.Error.WriteLine($"[settings] {path} is not a JSON object, starting empty: {ex.Message}");
                }
            }
            return values;
        }

        private void Save(JObject current)
        {
            string path = loadedPath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            string temporary = path + ".tmp";
            File.WriteAllText(temporary, current.ToString(Formatting.Indented));
            File.Move(temporary, path, true);
        }

        private static void CheckKey(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                throw new ArgumentException("A settings key is needed.", nameof(key));
            }
        }
    }
}
