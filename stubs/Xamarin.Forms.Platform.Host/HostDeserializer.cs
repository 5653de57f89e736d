// Stand-in for the Android IDeserializer that backs Application.Properties: the dictionary is saved
// as JSON (each value with its type name) in a file of the host's data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms.Platform.Host
{
    internal sealed class HostDeserializer : IDeserializer
    {
        readonly string _file;

        public HostDeserializer(string folder)
        {
            _file = Path.Combine(folder, "PropertyStore.json");
        }

        sealed class Entry
        {
            public string Type { get; set; }
            public string Json { get; set; }
        }

        public Task<IDictionary<string, object>> DeserializePropertiesAsync()
        {
            IDictionary<string, object> result = new Dictionary<string, object>();
            if (!File.Exists(_file))
            {
                return Task.FromResult(result);
            }
            try
            {
                // Properties are stored as JSON with type names, unlike Android, which writes them
                // with DataContractSerializer. A key whose type no longer resolves is dropped.
                var entries = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(_file));
                foreach (KeyValuePair<string, Entry> pair in entries ?? new Dictionary<string, Entry>())
                {
                    if (pair.Value?.Type == null)
                    {
                        result[pair.Key] = null;
                        continue;
                    }
                    Type type = System.Type.GetType(pair.Value.Type);
                    if (type != null)
                    {
                        result[pair.Key] = JsonSerializer.Deserialize(pair.Value.Json, type);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warning("FormsHost", "Could not read application properties: " + ex.Message);
            }
            return Task.FromResult(result);
        }

        public Task SerializePropertiesAsync(IDictionary<string, object> properties)
        {
            var entries = new Dictionary<string, Entry>();
            foreach (KeyValuePair<string, object> pair in properties)
            {
                try
                {
                    entries[pair.Key] = pair.Value == null
                        ? new Entry()
                        : new Entry
                        {
                            Type = pair.Value.GetType().AssemblyQualifiedName,
                            Json = JsonSerializer.Serialize(pair.Value, pair.Value.GetType())
                        };
                }
                catch (Exception ex)
                {
                    Log.Warning("FormsHost", "Application property '" + pair.Key + "' was not saved: " + ex.Message);
                }
            }
            Directory.CreateDirectory(Path.GetDirectoryName(_file));
            File.WriteAllText(_file, JsonSerializer.Serialize(entries));
            return Task.CompletedTask;
        }
    }
}
